using System.Windows;

namespace PrilaDex.Navigation.Interfaces
{
    /// <summary>
    /// How a view is opened in the main frame: its title and kind, whether a second instance opens,
    /// its size and the progress shown while it loads.
    /// </summary>
    public class OpenViewParams
    {
        public string Title { get; set; }

        /// <summary>The kind of the view; an open view of the same kind is reused unless OpenNewIfExists.</summary>
        public string ViewType { get; set; }

        /// <summary>What the view shows (an id ...), telling two views of one kind apart.</summary>
        public object ContentId { get; set; }

        public bool OpenNewIfExists { get; set; }

        public bool OpenFullScreen { get; set; }

        public bool OpenUsingLastFrameParams { get; set; }

        /// <summary>The size of the view; none keeps the frame's own.</summary>
        public Size? Size { get; set; }

        /// <summary>Where the view's window opens; none keeps the frame's own.</summary>
        public Point? Position { get; set; }

        public bool ShowProgressControl { get; set; }

        /// <summary>Milliseconds before the progress shows; none keeps the frame's own delay.</summary>
        public int? ProgressDelay { get; set; }

        /// <summary>The SQL filter of the card index that the view opens with.</summary>
        public string CardIndexFilter { get; set; }

        /// <summary>The filter a link opens a card index with (a LinkFilterCriteria).</summary>
        public object FilterCriteria { get; set; }

        public App.Interfaces.Enums.WindowLayoutType WindowLayoutType { get; set; }

        /// <summary>The view is embedded in another view's layout: its host keeps the layout size and restores only the zoom.</summary>
        public bool EmbeddedControl { get; set; }
    }
}
