/*
 * Shows a number on two digit counters, one for ones and one for tens. SetValue applies a value at
 * once, while Update also catches direct writes to setValue by comparing it with curValue.
 */
using UnityEngine;

public class TallyCounter : MonoBehaviour {
    public TallyCounterPositions onesCounter;
    public TallyCounterPositions tensCounter;

    public int setValue = 0;
    private int curValue = 0;

    public void SetValue(int value)
    {
        SetTallyToNumber(value);
    }

    void SetTallyToNumber(int num)
    {
        // Without both counters assigned, nothing changes and setValue keeps its old value.
        if (!onesCounter || !tensCounter)
        {
            Debug.LogError("TallyCounter missing assignments!");

            return;
        }


        string numAsString = num.ToString();

        // Only the last two digits are shown: 123 sets ones to 3 and tens to 2, and a single digit
        // such as 7 gives tens 0.
        int onesPlace = int.Parse("" + numAsString[numAsString.Length - 1]);
        int tensPlace = (numAsString.Length > 1) ? int.Parse("" + numAsString[numAsString.Length - 2]) : 0;

        onesCounter.SetToPosition(onesPlace);
        tensCounter.SetToPosition(tensPlace);

        setValue = num;
        curValue = num;
    }

    void Start()
    {
        // Syncing curValue at start means an inspector-set value is not applied until it changes
        // or SetValue is called.
        curValue = setValue;
    }

    void Update()
    {
        if (curValue != setValue)
        {
            SetTallyToNumber(setValue);
        }
    }
}
