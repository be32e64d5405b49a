// Stand-in for the client's server (not the product's server): makes the small one-page PDFs the
// stand-in hands out as documents (seeded documents, and the form-to-PDF stand-in's case PDF).
using System.Text;

namespace Beboerweb.StandInServer;

/// <summary>
/// Builds a one-page Latin-1 PDF: the title in 16-point Helvetica, then the text word-wrapped at
/// about 85 characters, with at most 45 lines in all. It is written as five objects with a
/// byte-offset cross-reference table.
/// </summary>
public static class Pdf
{
    public static byte[] Make(string title, string text)
    {
        var latin1 = Encoding.Latin1;
        string Esc(string s) => s.Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)");
        var lines = new List<string> { title, "" };
        foreach (var para in (text ?? "").Replace("\r", "").Split('\n'))
        {
            var line = "";
            foreach (var word in para.Split(' '))
            {
                if (line.Length + word.Length > 85) { lines.Add(line); line = ""; }
                line = line.Length == 0 ? word : line + " " + word;
            }
            lines.Add(line);
        }
        var content = new StringBuilder("BT /F1 16 Tf 50 790 Td 18 TL\n");
        for (int i = 0; i < lines.Count && i < 45; i++)
        {
            content.Append('(').Append(Esc(lines[i])).Append(") Tj T*\n");
            if (i == 0) content.Append("/F1 11 Tf 14 TL\n");
        }
        content.Append("ET");
        var stream = latin1.GetBytes(content.ToString());
        var objects = new[]
        {
            "<< /Type /Catalog /Pages 2 0 R >>",
            "<< /Type /Pages /Kids [3 0 R] /Count 1 >>",
            "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] /Resources << /Font << /F1 4 0 R >> >> /Contents 5 0 R >>",
            "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica /Encoding /WinAnsiEncoding >>",
            null
        };
        using var ms = new MemoryStream();
        void W(string s) { var b = latin1.GetBytes(s); ms.Write(b, 0, b.Length); }
        W("%PDF-1.4\n");
        var offsets = new List<long>();
        for (int i = 0; i < objects.Length; i++)
        {
            offsets.Add(ms.Position);
            if (objects[i] != null) W($"{i + 1} 0 obj\n{objects[i]}\nendobj\n");
            else { W($"{i + 1} 0 obj\n<< /Length {stream.Length} >>\nstream\n"); ms.Write(stream); W("\nendstream\nendobj\n"); }
        }
        var xref = ms.Position;
        W($"xref\n0 {objects.Length + 1}\n0000000000 65535 f \n");
        foreach (var o in offsets) W($"{o:D10} 00000 n \n");
        W($"trailer\n<< /Size {objects.Length + 1} /Root 1 0 R >>\nstartxref\n{xref}\n%%EOF\n");
        return ms.ToArray();
    }
}
