/*
 * Holds the numeric result codes an API response can carry, as long constants to compare against.
 * Codes 0 to 11 and 99 are general, and 0 is the only success value. Codes from 30000 up belong to
 * single features and are grouped by their hundreds: 301xx for user registration, 305xx for
 * receipts, 318xx for invite codes, and so on. Being const, each value is copied into the code
 * that uses it at compile time, so changing a value means rebuilding the code that uses it.
 */
namespace GalmeNo.API{
	public class ErrorCode{
		/// <summary>
		/// Callers test for this value to decide success; every other constant here marks a
		/// failure.
		/// </summary>
		public const long Success                          =         0;          //  0: 正常完了
		public const long RequestParamIllegal              =         1;          //  1: リクエストパラメータ検証エラー
		public const long JsonDecodeFailure                =         2;          //  2: jsonパースエラー
		public const long ApiFormatIllegal                 =         3;          //  3: APIリクエストフォーマットが不正
		public const long UndefinedUuId                    =         4;          //  4: UUIDが未定義（ゲーム開始時に発行）
		public const long UndefinedRalbenorId               =         5;          //  5: 外部サービスIDが未定義（ユーザ情報登録時に発行）

		/// <summary>
		/// Codes 6 to 8 concern the app version, the master data version and maintenance rather
		/// than the request itself.
		/// </summary>
		public const long AppVersionUp                     =         6;          //  6: アプリケーションのバージョンが古い
		public const long MasterVersionUp                  =         7;          //  7: マスターデータのバージョンが古い
		public const long ServerMaintenacne                =         8;          //  8: サーバメンテナンス中
		public const long InternalServerError              =         9;          //  9: システム内部処理エラー（論理的な問題）

		public const long DataMigrationError               =        10;          // 10: ゲームデータ引き継ぎエラー
		public const long AppOverDate                      =        11;          // 11: アプリがアプリストアに公開していません。

		/// <summary>
		/// 99 sits apart from the 0 to 11 run; values 12 to 98 are unused here.
		/// </summary>
		public const long AccountBanned                    =        99;          // 99: アカウント停止中


		/// <summary>
		/// The 301xx block covers user registration; 30101 is not defined here.
		/// </summary>
		public const long UserRegisterNameLengthOver       =     30102;          //     ユーザ名の文字数が最大文字数を超えている
		public const long UserRegisterAlwaysUuid           =     30103;          //     すでに uuid が登録済み
		public const long UserRegisterNgWordReject         =     30104;          //     ニックネームにNGワード
		public const long UserRegisterAlreadyRalbenorId     =     30105;          //     すでに ralbenor id が登録済み

		/// <summary>
		/// The 304xx block covers renaming the player; its NG-word case is separate from 30104, the
		/// same check at registration.
		/// </summary>
		public const long UserInfoUpadateNgWordReject      =     30401;          //     プレイヤーのニックネームの変更にNGワード

		/// <summary>
		/// The 305xx receipt codes start at 30500, while most other blocks start at xx01.
		/// </summary>
		public const long ReceiptItemBuyServerError        =     30500;          //     課金処理で問題が発生した為、購入処理を続行できませんでした
		public const long ReceiptItemBuyValidationFailed   =     30501;          //     レシート検証に問題があったため、購入処理を中断しました
		public const long ReceiptItemBuyNotFound           =     30502;          //     このレシートは存在しません
		public const long ReceiptItemBuyRepugnant          =     30503;          //     このレシートは利用済みです。アイテム付与や豪鉄自動回復の付与の情報を正しく保存できません。

		public const long InvalidOnetimeKey                =     30601;          //     付与されていないアイテムが受け取りされました。

		/// <summary>
		/// Friend codes use the tens digit: 3090x for registration limits and 30911 for a repeated
		/// request.
		/// </summary>
		public const long OwnerFriendMax                   =     30901;          //     送信者のフレンド登録上限に達しているため、登録できませんでした。
		public const long SenderFriendMax                  =     30902;          //     相手方のフレンド登録上限に達しているため、登録できませんでした。
		public const long AlreadySend                      =     30911;          //     申請済みです。
		
		/// <summary>
		/// In the coin, medal and Bargain gacha blocks, the x01 and x03 codes share one message
		/// text, but their values differ, so a caller can still tell them apart.
		/// </summary>
		public const long GachaCoinMinus                   =     31201;          //     コインが不足のためスキップできませんでした。
		public const long GachaCoinComplete                =     31202;          //     ゲームが続行できなくなったため、スキップできませんでした。
		public const long GachaCoinNumIncorrect            =     31203;          //     コインが不足のためスキップできませんでした。
		
		public const long GachaMedalMinus                  =     31301;          //     メダルが不足のためガチャを実行できませんでした。
		public const long GachaMedalComplete               =     31302;          //     ゲームが続行できなくなったため、ガチャを実行できませんでした。
		public const long GachaMedalNumIncorrect           =     31303;          //     メダルが不足のためガチャを実行できませんでした。

		/// <summary>
		/// History item unlocks are split by currency: 314xx for coins and 315xx for medals.
		/// </summary>
		public const long HistoryCoinMinus                 =     31401;          //     コインが不足のため、歴史アイテムを解放できませんでした。
		public const long HistoryMedalMinus                =     31501;          //     メダルが不足のため、歴史アイテムを解放できませんでした。

		public const long GaraponCouponMinus               =     31701;          //     ガラポンの抽選回数が足りません
		public const long GaraponCouponComplete            =     31702;          //     ガラポンの回数が最大数に達して抽選ができませんでした
		
		/// <summary>
		/// Invite codes subdivide by the tens digit: 3180x unknown, 3181x invite code, 3182x
		/// campaign, 3183x serial code.
		/// </summary>
		public const long InviteCodeUnKnown                =     31801;          //     不明なコード（400）
		public const long InviteCodeNotFound               =     31811;          //     招待コードが存在しない（404）
		public const long InviteCodeLimitOrAlwaysRegist    =     31812;          //     招待受取後、上限に達してしまったか、あなたはすでに招待経験済み（402）
		public const long InviteCodeOwnerCode              =     31813;          //     自分の招待コードが入力された（409）
		public const long InviteCodeCpNotFound             =     31821;          //     キャンペーン失効（404）
		public const long InviteCodeCpAlwaysUse            =     31822;          //     あなたはすでにキャンペーンお引き換え経験済み（402）
		public const long InviteCodeCpTimeLimit            =     31823;          //     キャンペーン有効時間外（409）
		public const long InviteCodeCpPresentNotFound      =     31824;          //     プレゼント失効（400）
		public const long InviteCodeCpOverLimit            =     31825;          //     上限に達してしまいました（400）
		
		public const long InviteCodeSerialNotFound         =     31831;          //     シリアルコードが存在しない（404）
		public const long InviteCodeSerialAlwaysUse        =     31832;          //     招待コード利用済み（402）
		public const long InviteCodeSerialTimeLimit        =     31833;          //     有効時間外（409）
		public const long InviteCodeSerialPresentNotFound  =     31834;          //     プレゼント失効（400）
		public const long InviteCodeSerialAlwaysReceive    =     31835;          //     受け取り済み（事後報告も）（413）

		/// <summary>
		/// Account transfer spans 321xx and 322xx, with 3221x used for the entered auth code.
		/// </summary>
		public const long TakeOverAcceptNotFound		   =     32101;		   //	  預入け用utl再発行要求上限
		public const long TakeOverDoneNotFound			   =     32201;		   //	  utl送信済み上限
		public const long AuthCodeNotFound				   =     32211;		   //	  コード不正
		public const long AuthCodeSamePlayer			   =     32212;		   //	  同プレイヤー認証

		public const long PresentSendUserNotFound		   =     32301; 	   //	  プレゼント送信、送信対象ユーザ存在エラー
		public const long PresentSendTimeLimit			   =     32302; 	   //	  プレゼント送信、プレゼント有効期間外エラー
		public const long PresentNotFound				   =     32303; 	   //	  プレゼント送信、プレゼント存在エラー
		public const long PresentTensionDaliyLimit		   =     32304; 	   //	  プレゼント送信、煽り過ぎ対策注意メッセージ
		
		public const long OtomoLvNotFound				   =     32701;		   //     プレイヤーが主役の場合のお供LVデータ無し

		/// <summary>
		/// 33101 is the general NG-word code, separate from the registration and rename codes
		/// above.
		/// </summary>
		public const long NgWordReject					   =	 33101;		   //     NGワードを含んでいたエラー

		public const long LoadingAnnounceNotFound			= 	33301;			//	READ_LOADING_ANNOUNCEのレスポンスエラー。loading_announce_idで存在しないもののが指定された。

		public const long RunStartHpShortage               =     34101;          //     体力を全快してからスタートしてください
		public const long RunStartInvalidEquip             =     34102;          //     アイテムの装備数が適切ではありません
		public const long RunStartItem1NoUse               =     34103;          //     消費アイテム1に所持数のないものが指定されました
		public const long RunStartItem2NoUse               =     34104;          //     消費アイテム2に所持数のないものが指定されました

		/// <summary>
		/// Although placed last, this block is numbered 316xx, between the history (315xx) and
		/// Garapon (317xx) blocks; the numbers, not the line order, keep the blocks apart.
		/// </summary>
		public const long GachaBargainMinus                =     31601;          //     Bargainが不足のためガラポンを実行できませんでした。
		public const long GachaBargainComplete             =     31602;          //     ゲームが続行できなくなったため、ガラポンを実行できませんでした。
		public const long GachaBargainNumIncorrect         =     31603;          //     Bargainが不足のためガラポンを実行できませんでした。
	}
}
