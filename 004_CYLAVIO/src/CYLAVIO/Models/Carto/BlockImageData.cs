namespace CYLAVIO.Models.Carto
{
    public class BlockImageData
    {
        public BlockImageData(string title, string filePath)
        {
            _Title = title;
            this.filePath = filePath;
        }

        public string _Title { get; set; }
        public string filePath { get; set; }

        public void Dispose()
        {
        }
    }
}
