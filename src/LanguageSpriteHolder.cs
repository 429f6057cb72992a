/*
 * An asset holding an array of LanguageSprites entries that is edited in the inspector.
 */
using UnityEngine;

public class LanguageSpriteHolder : ScriptableObject
{
    public LanguageSprites[] sprites;
}
