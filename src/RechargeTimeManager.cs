using UnityEngine;

/// <summary>
/// Fills the daily prize over time, also while the game is closed; the prize can be claimed while
/// the accumulator is full.
/// </summary>
public class RechargeTimeManager : MonoBehaviour
{
    public static RechargeTimeManager instance;

    //Fraction of the daily prize filled each millisecond: a whole prize in 24 hours
    public double dailyPrizeFillSpeed = 1d / (24d * 60d * 60d * 1000d);
    //0 just claimed, 1 ready
    public double dailyPrizeAccumulator;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
            return;
        }
        DontDestroyOnLoad(gameObject);
    }

    private void Update()
    {
        fillDailyPrizeAccumulator(Time.unscaledDeltaTime * 1000d);
    }

    public void fillDailyPrizeAccumulator(double milliseconds)
    {
        dailyPrizeAccumulator = System.Math.Min(1d, dailyPrizeAccumulator + milliseconds * dailyPrizeFillSpeed);
        GameManager.instance.dailyPrizeAble = dailyPrizeAccumulator >= 1d;
    }
}
