/// <summary>
/// Counter kinds: Hint is fixed at 0, so ProcessedStars takes 1.
/// </summary>
public enum Counters { Hint = 0, ProcessedStars }
