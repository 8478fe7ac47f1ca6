/// <summary>
/// The first commit's AllGoldDisplay under the name NavigationWindow removes at the level's end.
/// </summary>
public class GoldDisplay : AllGoldDisplay {
}
