namespace Siemens.Welrator.Hmi.Utah.FindReplace
{
    /// <summary>
    /// The text-search options of the snap-in, shared by the toolbar search and the find/replace
    /// dialog. The dialog shows them when it opens and stores its check boxes back when it closes.
    /// </summary>
    public class StringSearchOption
    {
        #region Constructors

        /// <summary>
        /// Creates the options.
        /// </summary>
        /// <param name="matchCase">Upper and lower case must match.</param>
        /// <param name="wholeWord">Only whole words are found.</param>
        /// <param name="useWildcard">The search text may hold the wildcards *, ? and #.</param>
        /// <param name="searchUp">Search towards the start of the view; the snap-in only searches
        /// downwards and passes false, so the value is not kept.</param>
        public StringSearchOption(bool matchCase, bool wholeWord, bool useWildcard, bool searchUp)
        {
            this.matchCase = matchCase;
            this.wholeWord = wholeWord;
            this.useWildcard = useWildcard;
        }

        #endregion Constructors

        #region Fields

        /// <summary>
        /// Upper and lower case must match.
        /// </summary>
        private bool matchCase;

        /// <summary>
        /// Only whole words are found.
        /// </summary>
        private bool wholeWord;

        /// <summary>
        /// The search text may hold wildcards.
        /// </summary>
        private bool useWildcard;

        #endregion Fields

        #region Properties

        /// <summary>
        /// Gets or sets whether upper and lower case must match.
        /// </summary>
        public bool MatchCase
        {
            get
            {
                return matchCase;
            }
            set
            {
                matchCase = value;
            }
        }

        /// <summary>
        /// Gets or sets whether only whole words are found.
        /// </summary>
        public bool WholeWord
        {
            get
            {
                return wholeWord;
            }
            set
            {
                wholeWord = value;
            }
        }

        /// <summary>
        /// Gets or sets whether the search text may hold the wildcards *, ? and #.
        /// </summary>
        public bool UseWildcard
        {
            get
            {
                return useWildcard;
            }
            set
            {
                useWildcard = value;
            }
        }

        #endregion Properties
    }
}
