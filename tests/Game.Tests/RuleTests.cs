using System;
using System.Collections.Generic;
using Xunit;

public class RuleTests
{
	[Fact]
	public void CountryLookupsGoBothWaysAndUnknownCodesGiveEmpty()
	{
		StaticData.GenerateNationData();
		Assert.Equal("Slovakia", StaticData.CountryCodeToCountryName("SK"));
		Assert.Equal("SVK", StaticData.CountryCodeTo3Letter("SK"));
		Assert.Equal("BR", StaticData.countryNameTocountryCode("Brazil"));
		Assert.Equal(string.Empty, StaticData.CountryCodeToCountryName("??"));
		Assert.Equal(string.Empty, StaticData.CountryCodeTo3Letter(string.Empty));
		Assert.Equal("Asia", StaticData.LocationToString(2));
		Assert.Equal(string.Empty, StaticData.LocationToString(-1));
	}

	[Fact]
	public void VipHoldsOnlyBeforeTheReportedExpiryOrWhenUnlimited()
	{
		StaticData.serverTime = new DateTime(2026, 5, 1, 12, 0, 0);
		StaticData.unlimitedVip = false;
		StaticData.ownVipExpire = StaticData.serverTime.AddMinutes(1);
		Assert.True(StaticData.IsVip());
		StaticData.ownVipExpire = StaticData.serverTime;
		Assert.False(StaticData.IsVip());
		Assert.Equal("Not VIP", StaticData.CalculateVipRemaining(StaticData.serverTime, StaticData.ownVipExpire));
		StaticData.unlimitedVip = true;
		Assert.True(StaticData.IsVip());
		StaticData.unlimitedVip = false;
	}

	[Fact]
	public void OnlineTeamsSortByRankKeepingRowsTogetherAndTiesInOrder()
	{
		StaticListData.ClearOnlineTeamsData();
		StaticListData._onlineTeamTeamname.AddRange(new[] { "A", "B", "C", "D" });
		StaticListData._onlineTeamRank.AddRange(new[] { 10, 40, 25, 40 });
		StaticListData._onlineTeamLocation.AddRange(new byte[] { 0, 1, 2, 0 });
		StaticListData._onlineTeamPlrsOnline.AddRange(new byte[] { 1, 2, 3, 4 });
		StaticListData._onlineTeamIsPlaying.AddRange(new[] { false, true, false, false });
		StaticListData.SortOnlineTeams();
		Assert.Equal(new[] { "B", "D", "C", "A" }, StaticListData._onlineTeamTeamname);
		Assert.Equal(new byte[] { 2, 4, 3, 1 }, StaticListData._onlineTeamPlrsOnline);
		Assert.Equal(new[] { true, false, false, false }, StaticListData._onlineTeamIsPlaying);
	}

	[Fact]
	public void PlayersByNationSortByCountMovingTheCodes()
	{
		StaticListData.ClearPlayersByNationData();
		StaticListData.playersByNationCountryCode.AddRange(new[] { "SK", "BR", "JP" });
		StaticListData.playersByNationPlrCount.AddRange(new[] { 3, 7, 5 });
		StaticListData.SortPlayersByNation();
		Assert.Equal(new[] { "BR", "JP", "SK" }, StaticListData.playersByNationCountryCode);
		Assert.Equal(new[] { 7, 5, 3 }, StaticListData.playersByNationPlrCount);
	}

	[Fact]
	public void CompetitionTableSortsByPointsThenGoalDifferenceThenGoalsThenName()
	{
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
		StaticListData.competitionTeamname[3] = "Better difference"; StaticListData.competitionP[3] = 6; StaticListData.competitionGF[3] = 3; StaticListData.competitionGA[3] = 7;
		StaticListData.competitionTeamname[8] = "More goals"; StaticListData.competitionP[8] = 6; StaticListData.competitionGF[8] = 5; StaticListData.competitionGA[8] = 9;
		StaticListData.competitionTeamname[1] = "Worse difference"; StaticListData.competitionP[1] = 6; StaticListData.competitionGF[1] = 9; StaticListData.competitionGA[1] = 14;
		StaticListData.SortCompetitionTeams();
		Assert.Equal(new[] { "Most points", "More goals", "Better difference", "Worse difference", "BotA", "BotC" }, new List<string>(StaticListData.competitionTeamname).GetRange(0, 6));
		Assert.Equal(9, StaticListData.competitionP[0]);
		// Slots keep pointing at the unsorted names.
		Assert.Equal(3, StaticListData.ConvertDBTIDToSlotTID(103));
		Assert.Equal(-1, StaticListData.ConvertDBTIDToSlotTID(999));
		Assert.Equal("BotD", StaticListData.GetCompetitionTeamname(3));
		Assert.Equal(string.Empty, StaticListData.GetCompetitionTeamname(-1));
	}
}
