/*
 * Holds a pair of double values, and both start at zero.
 */
namespace CYLAVIO
{
    public class MaxMinVals
    {
        public double FirstValue { get; set; }
        public double SecondValue { get; set; }

        public MaxMinVals()
        {
            FirstValue = 0;
            SecondValue = 0;            
        }
    }
}
