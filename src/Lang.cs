/// <summary>
/// Interface languages. The member names are the language file names under Resources/lang;
/// 0 (no member) means the language is not chosen yet.
/// </summary>
public enum Lang
{
    english = 1,
    russian = 2
}
