    
    /*
     * Keeps five ordered slots around a running median of an int stream. Initialize fills every
     * slot with one stored value and sets HasExtra. Each Add then shifts the slots so Median stays
     * the middle value, discarding one extreme slot per call. Which side is shifted depends on
     * comparing HasExtra with another stored value.
     */
    #nullable disable
    namespace Singletons;internal struct RunningMedian {
  public int Lowest;
  public int SecondLowest;
  public int Median;
  public int SecondHighest;
  public int Highest;
  public bool HasExtra;

  /// <summary>
  /// Must run before Add, because insertion relies on Lowest ≤ SecondLowest ≤ Median ≤
  /// SecondHighest ≤ Highest, which equal slots satisfy.
  /// </summary>
  public void Initialize()
  {
    int num;
    this.Highest = num = ResourceConstants.ReadInt32(15844 /*0x3DE4*/);
    this.SecondHighest = num = num;
    this.Median = num = num;
    this.SecondLowest = num = num;
    this.Lowest = num;
    this.HasExtra = ResourceConstants.ReadInt32(15848 /*0x3DE8*/) != 0;
  }

  public void Add(int value)
  {
    if ((this.HasExtra ? 1 : 0) == ResourceConstants.ReadInt32(15852 /*0x3DEC*/))
    {
      // A smaller value shifts the upper slots up, dropping the old Highest, and is inserted
      // below; with slots 1,2,3,4,5, Add(0) gives 0,1,2,3,4.
      if (value < this.Median)
      {
        this.Highest = this.SecondHighest;
        this.SecondHighest = this.Median;
        if (value < this.Lowest)
        {
          this.Median = this.SecondLowest;
          this.SecondLowest = this.Lowest;
          this.Lowest = value;
        }
        else if (value < this.SecondLowest)
        {
          this.Median = this.SecondLowest;
          this.SecondLowest = value;
        }
        else
          this.Median = value;
      }
      else
      {
        // A value at or above Median leaves Median unchanged and only replaces an upper slot,
        // losing the old Highest.
        if (value < this.SecondHighest)
        {
          this.Highest = this.SecondHighest;
          this.SecondHighest = value;
        }
        else
          this.Highest = value;
        this.HasExtra = ResourceConstants.ReadInt32(15856 /*0x3DF0*/) != 0;
      }
    }
    else if (this.Median < value)
    {
      // Mirrors the first branch: the lower slots shift down, dropping the old Lowest, and the
      // value is inserted above Median.
      this.Lowest = this.SecondLowest;
      this.SecondLowest = this.Median;
      if (this.Highest < value)
      {
        this.Median = this.SecondHighest;
        this.SecondHighest = this.Highest;
        this.Highest = value;
      }
      else if (this.SecondHighest < value)
      {
        this.Median = this.SecondHighest;
        this.SecondHighest = value;
      }
      else
        this.Median = value;
    }
    else
    {
      // A value equal to or below Median keeps Median and replaces a lower slot, losing the old
      // Lowest.
      if (this.SecondLowest < value)
      {
        this.Lowest = this.SecondLowest;
        this.SecondLowest = value;
      }
      else
        this.Lowest = value;
      this.HasExtra = ResourceConstants.ReadInt32(15860 /*0x3DF4*/) != 0;
    }
  }

  /// <summary>
  /// Returns the middle slot as is, with no averaging of two middle values.
  /// </summary>
  public int GetMedian() => this.Median;
}
