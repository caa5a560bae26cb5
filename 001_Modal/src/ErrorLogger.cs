/*
 * Keeps a single AES-encrypted error log under the temporary cache path. Write decrypts the whole
 * file, appends one record and re-encrypts everything, Read returns the decrypted text or an empty
 * string, and Delete removes the file. Write's parameters match Unity's log-message callback.
 * Fields are joined with "|:".
 */
using UnityEngine;
using System.IO;

public class ErrorLogger {
    const int MAX_LOG_SIZE = 128*1024;

    // エラーログファイル
    static string ERROR_LOG_FILE_PATH {
        get {
            return string.Format("{0}/{1}", Application.temporaryCachePath, "error.log");
        }
    }

    // ログ書き込み
    public static void Write( string logString, string stackTrace, LogType type ) {
        // Returns without writing when both texts are empty, when the decrypted log already holds
        // 131072 characters or more, or when this stack trace already appears in it, so a repeated
        // error is stored once.
        if ( string.IsNullOrEmpty(logString + stackTrace) ) {
            return;
        }

        string log = Read();
        if ( log.Length >= MAX_LOG_SIZE ) {
            return;
        }

        // スタックトレースのバリデーション
        if ( !string.IsNullOrEmpty(stackTrace) && log.Contains(stackTrace) ) {
            return;
        }

        // Only an empty or missing log gets the header of random id, app version and device model.
        if ( string.IsNullOrEmpty(log) ) {
            var id  = UnityEngine.Random.Range(int.MinValue, int.MaxValue);
            var ver = Config.Get("Application", "Version");
            var dev = SystemInfo.deviceModel;
            log = string.Format("{0}|:{1}|:{2}", id, ver, dev);
        }

        int time             = Util.CurrentTime();
        string typeString    = type.ToString();
        // Empty fields are written as "-" so no field in a record is blank.
        logString            = string.IsNullOrEmpty(logString)  ? "-" : logString;
        stackTrace           = string.IsNullOrEmpty(stackTrace) ? "-" : stackTrace;

        log = string.Format("{0}|:{1}|:{2}|:{3}|:{4}",
                            log, time, typeString, logString, stackTrace);

        File.WriteAllText(ERROR_LOG_FILE_PATH, Encrypte(log));
    }

    // エラーログの読み取り
    public static string Read() {
        if (File.Exists(ERROR_LOG_FILE_PATH)) {
            string log = File.ReadAllText(ERROR_LOG_FILE_PATH);
            return Decrypte(log);
        } else {
            return string.Empty;
        }
    }

    // エラーログの削除
    public static void Delete() {
        File.Delete(ERROR_LOG_FILE_PATH);
    }

    // 暗号化
    static string Encrypte( string raw ) {
        return CryptAES.EncryptRJ256(Config.Get("AES", "Key"), Config.Get("AES", "Iv"), raw);
    }

    // 復号
    static string Decrypte( string crypted ) {
        return CryptAES.DecryptRJ256(Config.Get("AES", "Key"), Config.Get("AES", "Iv"), crypted);
    }
}
