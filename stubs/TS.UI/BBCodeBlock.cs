// Stand-in for the outside TS.UI BBCode text block (TS.UI.Controls.BBCodeBlock): shows text with [b], [i], [u],
// [color=..] and [url=..] tags as formatted inlines; a link opens in the browser.
using System;
using System.Diagnostics;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace TS.UI.Controls
{
    public class BBCodeBlock : TextBlock
    {
        public static readonly DependencyProperty BBCodeProperty = DependencyProperty.Register("BBCode", typeof(string), typeof(BBCodeBlock),
            new PropertyMetadata(null, (d, e) => ((BBCodeBlock)d).Parse((string)e.NewValue)));

        private static readonly Regex Tag = new Regex(@"\[(/?)(b|i|u|color|url)(?:=([^\]]*))?\]", RegexOptions.IgnoreCase);

        public string BBCode
        {
            get { return (string)GetValue(BBCodeProperty); }
            set { SetValue(BBCodeProperty, value); }
        }

        private void Parse(string code)
        {
            Inlines.Clear();
            if (string.IsNullOrEmpty(code)) return;
            Span span = new Span();
            Inlines.Add(span);
            int at = 0;
            foreach (Match m in Tag.Matches(code))
            {
                if (m.Index > at) span.Inlines.Add(new Run(code.Substring(at, m.Index - at)));
                at = m.Index + m.Length;
                if (m.Groups[1].Value == "/")
                {
                    if (span.Parent is Span parent) span = parent;
                    continue;
                }
                Span inner = Open(m.Groups[2].Value.ToLowerInvariant(), m.Groups[3].Value);
                span.Inlines.Add(inner);
                span = inner;
            }
            if (at < code.Length) span.Inlines.Add(new Run(code.Substring(at)));
        }

        private static Span Open(string tag, string value)
        {
            switch (tag)
            {
                case "b": return new Bold();
                case "i": return new Italic();
                case "u": return new Underline();
                case "color": return new Span { Foreground = (Brush)new BrushConverter().ConvertFromString(value) };
                default:
                    var link = new Hyperlink();
                    if (Uri.TryCreate(value, UriKind.Absolute, out Uri uri))
                    {
                        link.NavigateUri = uri;
                        link.RequestNavigate += (s, e) => Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri) { UseShellExecute = true });
                    }
                    return link;
            }
        }
    }
}
