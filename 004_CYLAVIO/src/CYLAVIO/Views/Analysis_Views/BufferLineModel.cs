using System;
using Teigha.DatabaseServices;

namespace CYLAVIO.Views.Analysis_Views
{
    public class BufferLineModel
    {
        public BufferLineModel(ObjectId[] ids)
        {
        }
        public Action CloseAction { get; set; }
        public string SelectedOption { get; set; }
    }
}
