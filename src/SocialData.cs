/// <summary>
/// Holds a social profile's id, names and photo, and builds a short display name.
/// </summary>
public class SocialData
{
    private string _formatNameCache;
    public string ViewerId { get; set; }
    public string FirstName { get; set; }
    public string LastName { get; set; }
    public string Photo { get; set; }

    public string FormatName
    {
        get
        {
            // Built once and cached; a name over 20 characters keeps its first 17 plus "...",
            // exactly 20. Later name changes are not picked up.
            if (string.IsNullOrEmpty(_formatNameCache))
            {
                _formatNameCache = FirstName + " " + LastName;
                if (_formatNameCache.Length > 20)
                {
                    _formatNameCache = _formatNameCache.Remove(17) + "...";
                }
            }
            return _formatNameCache;
        }
    }
}
