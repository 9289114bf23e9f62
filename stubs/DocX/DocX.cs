// Stand-in for Xceed DocX (not served by NuGet here): creates a .docx with paragraphs and custom
// document properties, handing the real work on to NPOI's XWPF.
using System;
using System.IO;
using NPOI.XWPF.UserModel;
using Xceed.Document.NET;

namespace Xceed.Document.NET
{
    public class CustomProperty
    {
        public string Name { get; }
        public object Value { get; }

        public CustomProperty(string name, string value)
        {
            Name = name;
            Value = value;
        }
    }
}

namespace Xceed.Words.NET
{
    public class DocX : IDisposable
    {
        private readonly string path;
        private readonly XWPFDocument document = new XWPFDocument();

        private DocX(string path)
        {
            this.path = path;
        }

        public static DocX Create(string filename)
        {
            return new DocX(filename);
        }

        /// <summary>Adds the text as paragraphs, one per line.</summary>
        public void InsertParagraph(string text)
        {
            string[] lines = (text ?? "").Replace("\r\n", "\n").Split('\n');
            foreach (string line in lines)
            {
                document.CreateParagraph().CreateRun().SetText(line);
            }
        }

        public void AddCustomProperty(CustomProperty property)
        {
            document.GetProperties().CustomProperties.AddProperty(property.Name, Convert.ToString(property.Value));
        }

        /// <summary>Writes the document to the file it was created for.</summary>
        public void Save(string password)
        {
            using var stream = new FileStream(path, FileMode.Create, FileAccess.Write);
            document.Write(stream);
        }

        public void Dispose()
        {
            document.Close();
        }
    }
}
