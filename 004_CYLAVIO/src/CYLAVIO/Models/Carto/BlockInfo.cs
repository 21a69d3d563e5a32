using System;

namespace CYLAVIO.Models.Carto
{
    public class BlockInfo : IDisposable
    {
        public BlockInfo(string title, string filePath)
        {
            name = title;
            imagePath = filePath;
        }

        public string name { get; set; }
        public string imagePath { get; private set; }
        public bool isSelected { get; set; }

        public void Dispose()
        {
        }
    }
}
