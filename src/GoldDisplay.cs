/// <summary>
/// AllGoldDisplay under the name that NavigationWindow removes at the level's end.
/// </summary>
public class GoldDisplay : AllGoldDisplay {
}
