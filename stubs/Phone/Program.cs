// Stand-in for the phone and its Xamarin.Forms platform project, which are not here: it starts the app as
// LoadApplication does and shows the current tab as text, one element a line, entries and buttons numbered.
// Commands from standard input, one a line: tab N, tap N, type N some text.
using System;
using System.Collections.Generic;
using System.Linq;
using Vote_Conter;
using Xamarin.Forms;

var tabs = (TabbedPage)new App().MainPage;
var controls = new List<View>();
Show();
string line;
while ((line = Console.ReadLine()) != null)
{
    var words = line.Split(' ', 3);
    var number = words.Length > 1 && int.TryParse(words[1], out var parsed) ? parsed : 0;
    if (words[0] == "tab" && number >= 1 && number <= tabs.Children.Count)
    {
        tabs.CurrentPage = tabs.Children[number - 1];
    }
    else if (words[0] == "tap" && controls.ElementAtOrDefault(number - 1) is Button button)
    {
        button.SendClicked();
    }
    else if (words[0] == "type" && controls.ElementAtOrDefault(number - 1) is Entry entry)
    {
        entry.Text = words.Length > 2 ? words[2] : "";
    }
    else
    {
        Console.WriteLine($"No such command or number: {line}");
        continue;
    }
    Show();
}

void Show()
{
    controls.Clear();
    Console.WriteLine(string.Join(" | ", tabs.Children.Select(page => page == tabs.CurrentPage ? $"[{page.Title}]" : page.Title)));
    Walk(tabs.CurrentPage);
}

void Walk(VisualElement element)
{
    if (!element.IsVisible)
    {
        return;
    }
    switch (element)
    {
        case ContentPage page:
            Walk(page.Content);
            break;
        case ScrollView scroll:
            Walk(scroll.Content);
            break;
        case ContentView content:
            Walk(content.Content);
            break;
        case Layout<View> layout:
            foreach (var child in layout.Children)
            {
                Walk(child);
            }
            break;
        case ListView list:
            foreach (ViewCell cell in list.TemplatedItems)
            {
                Walk(cell.View);
            }
            break;
        case Label label:
            Console.WriteLine(label.FormattedText == null ? label.Text : string.Concat(label.FormattedText.Spans.Select(span => span.Text)));
            break;
        case Entry entry:
            controls.Add(entry);
            Console.WriteLine($"[{controls.Count}] Entry {(string.IsNullOrEmpty(entry.Text) ? $"({entry.Placeholder})" : entry.Text)}");
            break;
        case Button button:
            controls.Add(button);
            Console.WriteLine($"[{controls.Count}] Button {button.Text ?? button.Image.File}");
            break;
    }
}
