/*
 * Splits Text into pieces and shows them as RichText inlines. Pieces that match a declared
 * decoration reuse that decoration; every other stretch becomes a plain RichText. Decorations are
 * collected from the XAML inlines on first Loaded. Changes to Text or to a decoration's text
 * restart a one-shot 50 ms timer. The timer's callback rebuilds on the UI dispatcher, so a burst
 * of changes leads to a single GenerateText call.
 */
namespace WindowsBootGeniusShared.Controls
{
using WindowsBootGeniusShared.Helper;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using System.Timers;
using System.Windows.Documents;

/// <summary>
/// 富文本展示
/// </summary>
public class RichTextBlock : TextBlock
{
    /// <summary>
    /// Hides TextBlock.Text with its own property, so the displayed content comes only from the
    /// generated Inlines. Every change to it schedules a rebuild.
    /// </summary>
    public static readonly DependencyProperty TextProperty = DependencyProperty.Register("Text", typeof(string),
        typeof(RichTextBlock),
        new PropertyMetadata(string.Empty, TextPropertyChangedCallback));

    public new string Text
    {
        get { return (string)GetValue(TextProperty); }
        set { SetValue(TextProperty, value); }
    }

    protected RichTextCollection RichTexts { get; set; } = new RichTextCollection();

    /// <summary>
    /// 当修饰符改变的时候，设置定时器延时处理
    /// </summary>
    protected System.Timers.Timer _timer = new Timer(50)
    {
        AutoReset = false
    };

    /// <summary>
    /// The timer handler is attached once here; Loaded is unsubscribed before subscribing so that
    /// only one handler is ever registered.
    /// </summary>
    public RichTextBlock()
    {
        _timer.Elapsed += OnTimer;
        Loaded -= RichTextBlock_Loaded;
        Loaded += RichTextBlock_Loaded;
    }

    /// <summary>
    /// A decoration whose text changes may now match different parts of Text, so a rebuild is
    /// scheduled.
    /// </summary>
    private void Item_DecorationTextChangedEvent(object sender, EventArgs e)
    {
        UpdateGenerate();
    }

    private static void TextPropertyChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        RichTextBlock richText = d as RichTextBlock;

        richText?.UpdateGenerate();

    }

    /// <summary>
    /// Loaded can fire more than once. After a rebuild Inlines hold generated pieces, so the
    /// decorations are collected only while none are known; -= then += prevents duplicate handlers.
    /// </summary>
    private void RichTextBlock_Loaded(object sender, RoutedEventArgs e)
    {
        if (RichTexts.Count == 0)
        {
            foreach (Inline item in Inlines)
            {
                if (item is RichText)
                {
                    RichTexts.Add(item as RichText);
                    (item as RichText).DecorationTextChangedEvent -= Item_DecorationTextChangedEvent;
                    (item as RichText).DecorationTextChangedEvent += Item_DecorationTextChangedEvent;
                }
            }
        }

        // 生成
        GenerateText();
    }

    /// <summary>
    /// 生成文本
    /// </summary>
    public void GenerateText()
    {
        try
        {
            // With no decorations there is nothing to match, and the existing Inlines are kept.
            if (RichTexts.Count == 0)
            {
                return;
            }

            // 保存未被修改的字符串
            string maskedText = Text ?? string.Empty;
            // 将字符串用RichText以外的标记分割
            string[] textArray = maskedText.Split(RichTexts.Select(p => { return p.DecorationText; }).ToArray(),
                StringSplitOptions.RemoveEmptyEntries);
            Dictionary<int, RichText> textDic = new Dictionary<int, RichText>();

            foreach (RichText decoration in RichTexts)
            {
                if (string.IsNullOrEmpty(decoration.DecorationText))
                {
                    continue;
                }
                // 设置长度
                decoration.Length = decoration.DecorationText.Length;

                // Each match is replaced in maskedText by '^' of equal length, so the next IndexOf
                // finds the following occurrence and keys stay unique. For example, with Text
                // "Hello {name}!" and decoration "{name}", the match is keyed at 6 and maskedText
                // becomes "Hello ^^^^^^!".
                while (maskedText.Contains(decoration.DecorationText))
                {
                    int index = maskedText.IndexOf(decoration.DecorationText);
                    // 字典中已经包含该元素
                    if (textDic.ContainsValue(decoration))
                    {
                        // Repeat occurrences are stored as the object returned by
                        // TransExpV2<RichText, RichText>.Trans, with their own StartIndex. The
                        // first occurrence keeps the original decoration.
                        RichText obj = TransExpV2<RichText, RichText>.Trans(decoration);
                        obj.StartIndex = index;
                        textDic.Add(index, obj);
                    }
                    else
                    {
                        decoration.StartIndex = index;
                        textDic.Add(index, decoration);
                    }
                    // 修改原字符串,这样可以避免重复
                    maskedText = maskedText.Remove(index, decoration.Length).Insert(index, new string('^', decoration.DecorationText.Length));
                }
            }

            // If Text holds neither a decoration nor other text, the current Inlines stay. A text
            // without decoration is one plain piece below and replaces the earlier Inlines.
            if (textDic.Count == 0 && textArray.Length == 0)
            {
                return;
            }

            // Each leftover piece from Split is located in the partly masked string and then
            // masked too. In the example, "Hello " is keyed at 0 and "!" at 12; after sorting, the
            // order is "Hello ", "{name}", "!".
            foreach (string item in textArray)
            {
                if (maskedText.Contains(item))
                {
                    int index = maskedText.IndexOf(item);
                    RichText obj = new RichText();
                    obj.BeginInit();
                    obj.StartIndex = index;
                    obj.Length = item.Length;
                    obj.DecorationText = item;
                    obj.EndInit();
                    textDic.Add(obj.StartIndex, obj);
                    // 修改原字符串,这样可以避免重复
                    maskedText = maskedText.Remove(index, item.Length).Insert(index, new string('^', item.Length));
                }
            }
            // 排序
            textDic = textDic.OrderBy(o => o.Key).ToDictionary(o => o.Key, p => p.Value);

            // The Inlines are rebuilt from scratch in key order. Each piece gets this control's
            // DataContext.
            Inlines.Clear();
            foreach (KeyValuePair<int, RichText> item in textDic)
            {
                item.Value.DataContext = DataContext;
                Inlines.Add(item.Value);
            }
        }
        catch (Exception ex)
        {
            throw ex;
        }
    }

    /// <summary>
    /// 更新
    /// </summary>
    public void UpdateGenerate()
    {
        // Stopping before Start resets the 50 ms countdown, so every new change pushes the rebuild
        // back. With AutoReset false the timer fires once.
        if (_timer.Enabled)
        { _timer.Enabled = false; }
        _timer.Start();
    }

    protected void OnTimer(object sender, ElapsedEventArgs e)
    {
        // Elapsed is raised on a thread-pool thread, so GenerateText, which changes Inlines, is
        // posted to the application's dispatcher.
        Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() =>
        {
            GenerateText();
        }));

    }
}
}
