namespace SettingSystem
{
    /// <summary>
    /// Base of the language choice; Lang lists the languages the game is shown in.
    /// </summary>
    public class LanguageSelectBase
    {
        public enum Lang
        {
            Ja,
            Es,
            En,
        }
    }
}
