/*
 * Reads a text resource embedded in the assembly that holds ResourceReader, looked up by its
 * manifest name, and deserializes it with Json.NET. Each ReadJsonAs call opens a new stream, reads
 * it to the end and disposes it.
 */
using System.Reflection;
using System.IO;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace ElteVan.GUI.Helpers
{
    public class ResourceReader
    {
        private string _file;

        public ResourceReader(string file)
        {
            _file = file;
        }

        protected TextReader GetFile()
        {
            Assembly assembly = typeof(ResourceReader).GetTypeInfo().Assembly;
            // GetManifestResourceStream returns null for an unknown name, and StreamReader then
            // throws ArgumentNullException.
            return new StreamReader(assembly.GetManifestResourceStream(_file));
        }

        protected string ReadAllLines()
        {
            string content = string.Empty;
            using (var reader = GetFile())
            {
                content = reader.ReadToEnd();
            }
            return content;
        }

        public T ReadJsonAs<T>()
        {
            return JsonConvert.DeserializeObject<T>(ReadAllLines());
        }
    }
}
