/*
 * Shared enumerations and a region-click delegate: close-button choices, background colours and
 * chat-link header codes.
 */
namespace JaldaNor
{
	public delegate void FormRegionClickHandler(FormRegion region);

	public enum CloseButtons
	{
		LeftClick,
		RightClick,
		Both,
		Neither
	}

	public enum BackgroundColors
	{
		Grey,
		Red,
		Green,
		Blue,
		Purple,
		Cyan,
		Yellow
	}

	public enum ChatLinkHeader
	{
		None,
		Coin,
		Item,
		Text,
		Map,
		PvP,
		/// <summary>
		/// Value 6 is skipped, so Skill is 7 and Trait through Outfit follow as 8 to 12.
		/// </summary>
		Skill = 7,
		Trait,
		Player,
		Recipe,
		Wardrobe,
		Outfit
	}
}
