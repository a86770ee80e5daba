/*
 * Fills the twelve slots of StaticListData's shared competition arrays with known points and
 * goals, sorts them, and checks both the sorted order and the lookups that keep the unsorted slot
 * order.
 */
using System.Collections.Generic;
using Xunit;

public class RuleTests
{
	[Fact]
	public void CompetitionTableSortsByPointsThenGoalDifferenceThenGoalsThenName()
	{
		// Statics are shared between tests, so all twelve slots are reset to zero points and names
		// BotA to BotL.
		for (int i = 0; i < 12; i++)
		{
			StaticListData.competitionTeamname[i] = "Bot" + (char)('A' + i);
			StaticListData.competitionP[i] = 0;
			StaticListData.competitionGF[i] = 0;
			StaticListData.competitionGA[i] = 0;
			StaticListData.competitionTID[i] = 100 + i;
			StaticListData.competitionTeamnameNonSorted[i] = StaticListData.competitionTeamname[i];
		}
		StaticListData.competitionTeamname[5] = "Most points"; StaticListData.competitionP[5] = 9;
		// At 6 points, these three have differences of -4, -4 and -5. Between the two at -4, the
		// side with 5 goals for ranks above the one with 3, and the -5 side comes last.
		StaticListData.competitionTeamname[3] = "Better difference"; StaticListData.competitionP[3] = 6; StaticListData.competitionGF[3] = 3; StaticListData.competitionGA[3] = 7;
		StaticListData.competitionTeamname[8] = "More goals"; StaticListData.competitionP[8] = 6; StaticListData.competitionGF[8] = 5; StaticListData.competitionGA[8] = 9;
		StaticListData.competitionTeamname[1] = "Worse difference"; StaticListData.competitionP[1] = 6; StaticListData.competitionGF[1] = 9; StaticListData.competitionGA[1] = 14;
		StaticListData.SortCompetitionTeams();
		// Zero-point teams follow by name; BotB and BotD were renamed, so BotA and BotC come next.
		Assert.Equal(new[] { "Most points", "More goals", "Better difference", "Worse difference", "BotA", "BotC" }, new List<string>(StaticListData.competitionTeamname).GetRange(0, 6));
		Assert.Equal(9, StaticListData.competitionP[0]);
		// Slots keep pointing at the unsorted names.
		Assert.Equal(3, StaticListData.ConvertDBTIDToSlotTID(103));
		Assert.Equal(-1, StaticListData.ConvertDBTIDToSlotTID(999));
		// The unsorted copy was taken before the renames, so slot 3 still reads "BotD".
		Assert.Equal("BotD", StaticListData.GetCompetitionTeamname(3));
		Assert.Equal(string.Empty, StaticListData.GetCompetitionTeamname(-1));
	}
}
