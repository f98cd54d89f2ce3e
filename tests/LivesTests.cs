/*
 * Checks the life counter: setting 7 is stored as 5, a spend from 5 leaves 4 and puts the
 * next-life time about 180 s ahead, and at 0 a spend fails and changes nothing.
 */
using System;
using Xunit;

public class LivesTests : Host
{
	[Fact]
	public void LivesAreSpentWhileAnyIsLeftStopAtFiveAndStartTheClockFromFive()
	{
		SavedProperties.SetRemainingLife(7);
		Assert.Equal(5, SavedProperties.GetRemainingLife());

		DateTime before = DateTime.Now;
		Assert.True(SavedProperties.DecreaseRemainingLife());
		Assert.Equal(4, SavedProperties.GetRemainingLife());
		double ahead = (SavedProperties.GetDateNextLife() - before).TotalSeconds;
		Assert.InRange(ahead, 179, 181);

		SavedProperties.SetRemainingLife(0);
		Assert.False(SavedProperties.DecreaseRemainingLife());
		Assert.Equal(0, SavedProperties.GetRemainingLife());
	}
}
