/*
 * Runs after language recognition. It maps the detected zh_CN to zh_Hans and returns every other
 * language unchanged, so Chinese players get the Simplified Chinese localization.
 */
using Produktivkeller.SimpleLocalization.Unity.Data;
using Produktivkeller.SimpleLocalization.Unity.Language_Recognition;

namespace _scripts._by_scene._common
{
    public class UseSimplifiedChineseForChinese : LanguageRecognitionPostProcessor
    {
        public override LanguageId Process(LanguageId languageId)
        {
            if (languageId == LanguageId.zh_CN)
            {
                return LanguageId.zh_Hans;
            }

            return languageId;
        }
    }
}
