// Stand-in for the Java bindings of Mono.Android (Java.Lang, Java.IO).
namespace Java.Lang
{
    public partial class Object
    {
    }

    public partial interface ICharSequence
    {
    }
}

namespace Java.IO
{
    public partial class File : Java.Lang.Object
    {
        public File(string path) { AbsolutePath = System.IO.Path.GetFullPath(path); }

        public string AbsolutePath { get; }
        public string Path => AbsolutePath;

        public bool Exists() => System.IO.File.Exists(AbsolutePath) || System.IO.Directory.Exists(AbsolutePath);

        public bool Delete()
        {
            // Directories give false here, while Java's delete also removes empty directories.
            if (!System.IO.File.Exists(AbsolutePath))
                return false;
            System.IO.File.Delete(AbsolutePath);
            return true;
        }
    }
}

namespace Java.Text
{
    public partial class SimpleDateFormat : Java.Lang.Object
    {
    }
}

namespace Org.W3C.Dom
{
    public partial interface INode
    {
    }
}
