/// <summary>
/// One reading of a countdown: whether it has ended and the remaining time as clock text.
/// </summary>
public class CountDownClass
{
    public bool isFinished;
    public string showString;
}
