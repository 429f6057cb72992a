namespace MIVEFEN.Localization
{
    /// <summary>
    /// FontLabel showing the localized string of its id, formatted with its params.
    /// </summary>
    public class LocalizedLabel : FontLabel
    {
        public string localizationId;
        public string[] localizationParams = new string[1];

        public override void Refresh()
        {
            base.Refresh();
            // A label showing explicit text has no id and keeps that text.
            if (localizationId != null)
            {
                display.text = string.Format(LocalizationManager.GetText(localizationId), localizationParams);
            }
        }

        public void Refresh(string id)
        {
            localizationId = id;
            Refresh();
        }

        public void RefreshExplicit(string text)
        {
            localizationId = null;
            base.Refresh();
            display.text = text;
        }
    }
}
