// Stand-in for the cross-promotion package (Promotion with its rate-us prompt, DataReader's list of
// more games): no network, so there is nothing to show.
using System.Collections;

public class Promotion
{
    public RateUs rateUs = new RateUs();
    public void ShowIconPromo() { }
}

public class RateUs
{
    public void CheckIfPromptRateDialogue() { }
}

public static class DataReader
{
    public static IEnumerator MoreGameReader()
    {
        yield break;
    }
}
