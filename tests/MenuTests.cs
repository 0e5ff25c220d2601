/*
 * Checks the main menu on a new save: level "1", gold price "0", HP "400", and one Play login
 * request.
 */
using Xunit;

public class MenuTests : GameTest
{
	[Fact]
	public void MenuStart_NewSaveShowsLevelOneAndTheUsingCharacter()
	{
		Assert.Equal("1", Text("Label_DyamicText_Level"));
		Assert.Equal("0", Text("Label_DynamicText_Price_Gold"));
		Assert.Equal("400", Text("Label_DynamicText_Value_HP"));
		Assert.Equal(1, Calls("Android.requestGGPlayLogin"));
	}
}
