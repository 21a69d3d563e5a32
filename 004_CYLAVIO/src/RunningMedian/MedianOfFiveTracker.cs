/*
 * Keeps five ordered values, Min through Max, updated one sample at a time so that Median serves
 * as a running median. Each sample drops Max while Phase is false and Min while it is true. Phase
 * flips when a sample leaves Median unchanged.
 */
namespace RunningMedian;

internal struct MedianOfFiveTracker {
    public int Min, Second, Median, Fourth, Max;
    public bool Phase;

    // Clear state.
    public void Reset() { Min = Second = Median = Fourth = Max = 0; Phase = false; }

    // Consume a new sample.
    public void AddValue(int value)
    {
        // Starting from Reset and adding 5: 5 is below neither Median 0 nor Fourth 0, so Max
        // becomes 5 and Phase turns true, giving 0,0,0,0,5.
        if (!Phase) {
            if (value < Median) { Max = Fourth; Fourth = Median;
                if (value < Min) { Median = Second; Second = Min; Min = value; }
                else if (value < Second) { Median = Second; Second = value; }
                else { Median = value; }
            } else {
                if (value < Fourth) { Max = Fourth; Fourth = value; }
                else { Max = value; }
                Phase = true;
            }
        } else {
            if (Median < value) { Min = Second; Second = Median;
                if (Max < value) { Median = Fourth; Fourth = Max; Max = value; }
                else if (Fourth < value) { Median = Fourth; Fourth = value; }
                else { Median = value; }
            } else {
                if (Second < value) { Min = Second; Second = value; }
                else { Min = value; }
                Phase = false;
            }
        }
    }

    // Current median estimate.
    public int GetMedian() { return Median; }
}
