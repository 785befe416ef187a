/*
 * Checks title menu navigation: S moves the selection from Start to Options, Return acts on it,
 * and Escape quits.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class TitleTests : GameTest
{
	/// <summary>
	/// Single throws unless exactly one button is selected, so each call also checks that.
	/// </summary>
	static TextButtonType Selected() { return Find<TitleScreenManager>().buttons.Single(b => b.selected).action; }

	[Fact]
	public void DownAndReturnOpenOptionsStartGoesThroughLoadingToRoomLevelAndBackQuits()
	{
		Load("Title");
		Assert.Equal(TextButtonType.Start, Selected());
		Press(KeyCode.S);
		Assert.Equal(TextButtonType.Options, Selected());
		Press(KeyCode.Return);
		Assert.Equal("Options", Application.loadedLevelName);

		Load("Title");
		// Holding Return starts the game, which goes through Loading for a frame before RoomLevel.
		UnityHost.SetKey(KeyCode.Return, true);
		Frames(1);
		Assert.Equal("Loading", Application.loadedLevelName);
		Frames(1);
		Assert.Equal("RoomLevel", Application.loadedLevelName);

		Load("Title");
		Press(KeyCode.Escape);
		Assert.True(UnityHost.quit);
	}
}
