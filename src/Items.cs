/// <summary>
/// Every member has an explicit value from 0 to 11, so reordering members leaves their integer
/// values unchanged.
/// </summary>
public enum Items { None = 0, Mute = 1, Level = 2, StarLevel = 3, Back = 4, Cake = 5, FirstBack = 6, GroupShoved = 7, Tutorial = 8, NoAd = 9, Defaults = 10, AllStars = 11 }
