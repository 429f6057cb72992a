namespace MIVEFEN.LitJson
{
    /// <summary>
    /// The LitJson library under the maker's namespace: hands on to the LitJson package.
    /// </summary>
    public static class JsonMapper
    {
        public static T ToObject<T>(string json)
        {
            return global::LitJson.JsonMapper.ToObject<T>(json);
        }
    }
}
