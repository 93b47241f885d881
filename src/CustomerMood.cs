/// <summary>
/// The customer's mood as its animator reads it (the "Mood" integer), from full patience down to
/// little patience left.
/// </summary>
public enum CustomerMood
{
    good,
    average,
    bad
}
