/// <summary>
/// Lists three sprite kinds: two starter packs and a collect pack.
/// </summary>
public enum LanguageSpriteType
{
    StarterPackCollect,
    StarterPackAscend,
    CollectPack
}
