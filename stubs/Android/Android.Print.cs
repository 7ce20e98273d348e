// Stand-in for Mono.Android's Android.Print, Android.Print.Pdf and Android.Graphics.Pdf: writes a real PDF of the texts drawn on its pages.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Android.Content;
using Android.Graphics;

namespace Android.Graphics.Pdf
{
    public partial class PdfDocument : Java.Lang.Object
    {
        readonly List<Page> pages = new List<Page>();

        public partial class Page : Java.Lang.Object
        {
            internal Page(int width, int height)
            {
                Width = width;
                Height = height;
            }

            internal int Width { get; }
            internal int Height { get; }
            public Canvas Canvas { get; } = new Canvas();
        }

        internal Page StartPage(int width, int height) => new Page(width, height);

        /// <summary>
        /// Nothing is checked here, so finishing a page twice adds it twice; Android throws
        /// IllegalStateException for a page that is not the current one or is already finished.
        /// </summary>
        public void FinishPage(Page page) => pages.Add(page);

        public void WriteTo(Stream output)
        {
            var pdf = new StringBuilder("%PDF-1.4\n");
            var offsets = new List<int>();
            void Add(string body)
            {
                offsets.Add(pdf.Length);
                pdf.Append($"{offsets.Count} 0 obj\n{body}\nendobj\n");
            }
            var kids = new StringBuilder();
            for (var i = 0; i < pages.Count; i++)
                kids.Append($"{4 + 2 * i} 0 R ");
            Add("<< /Type /Catalog /Pages 2 0 R >>");
            Add($"<< /Type /Pages /Kids [{kids.ToString().TrimEnd()}] /Count {pages.Count} >>");
            Add("<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica /Encoding /WinAnsiEncoding >>");
            foreach (var page in pages)
            {
                Add($"<< /Type /Page /Parent 2 0 R /MediaBox [0 0 {page.Width} {page.Height}] /Resources << /Font << /F1 3 0 R >> >> /Contents {offsets.Count + 2} 0 R >>");
                var content = new StringBuilder();
                foreach (var (x, y, size, text) in page.Canvas.Texts)
                    content.Append(FormattableString.Invariant($"BT /F1 {size} Tf {x} {page.Height - y} Td ({Escape(text)}) Tj ET\n"));
                Add($"<< /Length {content.Length} >>\nstream\n{content}endstream");
            }
            var xref = pdf.Length;
            pdf.Append($"xref\n0 {offsets.Count + 1}\n0000000000 65535 f \n");
            foreach (var offset in offsets)
                pdf.Append($"{offset:D10} 00000 n \n");
            pdf.Append($"trailer\n<< /Size {offsets.Count + 1} /Root 1 0 R >>\nstartxref\n{xref}\n%%EOF\n");
            var bytes = Encoding.ASCII.GetBytes(pdf.ToString());
            output.Write(bytes, 0, bytes.Length);
        }

        /// <summary>
        /// The document stays usable here: after Close, WriteTo writes a PDF with no pages, while
        /// Android throws IllegalStateException on any use after close.
        /// </summary>
        public void Close() => pages.Clear();

        // A PDF string of Latin-1 text (as WinAnsi has it), other characters as "?".
        static string Escape(string text)
        {
            var escaped = new StringBuilder();
            foreach (var c in text)
                if (c == '(' || c == ')' || c == '\\')
                    escaped.Append('\\').Append(c);
                else if (c >= ' ' && c <= '~')
                    escaped.Append(c);
                else
                    escaped.Append(c <= 255 ? "\\" + Convert.ToString(c, 8).PadLeft(3, '0') : "?");
            return escaped.ToString();
        }
    }
}

namespace Android.Print
{
    public enum PrintColorMode
    {
        Monochrome = 1,
        Color = 2,
    }

    public partial class PrintAttributes : Java.Lang.Object
    {
        internal MediaSize Size;

        public partial class MediaSize : Java.Lang.Object
        {
            MediaSize(int widthMils, int heightMils)
            {
                WidthMils = widthMils;
                HeightMils = heightMils;
            }

            public static readonly MediaSize IsoA4 = new MediaSize(8270, 11690);

            public int WidthMils { get; }
            public int HeightMils { get; }
        }

        public partial class Margins : Java.Lang.Object
        {
            public Margins(int leftMils, int topMils, int rightMils, int bottomMils) { }
        }

        public partial class Resolution : Java.Lang.Object
        {
            public Resolution(string id, string label, int horizontalDpi, int verticalDpi) { }
        }

        public partial class Builder : Java.Lang.Object
        {
            readonly PrintAttributes attributes = new PrintAttributes();

            public Builder SetMediaSize(MediaSize mediaSize) { attributes.Size = mediaSize; return this; }
            /// <summary>
            /// Margins, colour mode and resolution are dropped, and only the media size is kept;
            /// Android's attributes keep all of them.
            /// </summary>
            public Builder SetMinMargins(Margins margins) => this;
            public Builder SetColorMode(PrintColorMode colorMode) => this;
            public Builder SetResolution(Resolution resolution) => this;
            public PrintAttributes Build() => attributes;
        }
    }
}

namespace Android.Print.Pdf
{
    public partial class PrintedPdfDocument : Android.Graphics.Pdf.PdfDocument
    {
        public PrintedPdfDocument(Context context, PrintAttributes attributes)
        {
            var size = attributes.Size ?? PrintAttributes.MediaSize.IsoA4;
            PageWidth = size.WidthMils * 72 / 1000;
            PageHeight = size.HeightMils * 72 / 1000;
        }

        public int PageWidth { get; }
        public int PageHeight { get; }

        public Page StartPage(int pageNumber) => StartPage(PageWidth, PageHeight);
    }
}
