/// <summary>The tournament window's race tunnel.</summary>
public class MenuAnimPrefabTournamentRaceTunelScript : TournamentMenuAnim
{
}
