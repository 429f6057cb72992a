/// <summary>The tournament window's race of cars.</summary>
public class MenuAnimTournamentRaceScript : TournamentMenuAnim
{
}
