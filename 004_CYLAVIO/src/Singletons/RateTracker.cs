namespace Singletons
{
    internal class RateTracker
    {
        internal uint Step;
        internal uint Current;
        internal uint Probability;
        internal uint Anchor;
        internal uint Limit;

        public RateTracker()
        {
            LoadParameters();
        }

        /// <summary>
        /// Anchor, Limit, Probability and the shared starting value for Current and Step come from
        /// stored constants; the returned value is read but not stored.
        /// </summary>
        public int LoadParameters()
        {
            Anchor = (uint)ResourceConstants.ReadInt32(2696);
            Limit = (uint)ResourceConstants.ReadInt32(2700);
            Probability = (uint)ResourceConstants.ReadInt32(2704);
            int initial = ResourceConstants.ReadInt32(2708);
            Current = (uint)initial;
            Step = (uint)initial;
            return ResourceConstants.ReadInt32(2712);
        }

        /// <summary>
        /// Adds Step to Limit; when Limit passes the stored threshold, Limit and Anchor are both
        /// offset and shifted down to rescale them together.
        /// </summary>
        internal void Advance()
        {
            Limit += Step;
            if (Limit > (uint)ResourceConstants.ReadInt32(2716))
            {
                Limit = (Limit + (uint)ResourceConstants.ReadInt32(2720)) >> ResourceConstants.ReadInt32(2724);
                Anchor = (Anchor + (uint)ResourceConstants.ReadInt32(2728)) >> ResourceConstants.ReadInt32(2732);
                // Keeps Limit apart from Anchor after rescaling.
                if (Anchor == Limit)
                {
                    Limit += (uint)ResourceConstants.ReadInt32(2736);
                }
            }

            // Limit must be nonzero here, or the division throws.
            uint scale = (uint)ResourceConstants.ReadInt32(2740) / Limit;
            Probability = (Anchor * scale) >> ResourceConstants.ReadInt32(2744);
            // Step is multiplied, then shifted, then clamped to the stored cap; Current always
            // ends equal to Step.
            Step = ((uint)ResourceConstants.ReadInt32(2748) * Step) >> ResourceConstants.ReadInt32(2752);
            if (Step > (uint)ResourceConstants.ReadInt32(2756))
            {
                Step = (uint)ResourceConstants.ReadInt32(2760);
            }
            Current = Step;
        }
    }
}
