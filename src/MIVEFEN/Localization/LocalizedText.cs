/*
 * A key and its text; when keys repeat, LocalizationManager keeps the last one.
 */
namespace MIVEFEN.Localization
{
    [System.Serializable]
    public class LocalizedText
    {
        public string key;
        public string value;
    }
}
