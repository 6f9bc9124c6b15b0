// Stand-in for Produktivkeller.SimpleLocalization (outside toolkit): the languages the code names, plus English.
namespace Produktivkeller.SimpleLocalization.Unity.Data
{
    public enum LanguageId
    {
        en,
        zh_CN,
        zh_Hans
    }
}
