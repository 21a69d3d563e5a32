namespace CYLAVIO.Models
{
    /// <summary>Surveyed point read from a file or drawing: position, point id and code.</summary>
    public class topoPoint
    {
        public double x;
        public double y;
        public double z;
        public string PID;
        public string code;

        public topoPoint() { }

        public topoPoint(double x, double y, double z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }
    }
}
