// Stand-in for the host workbench framework: the contract between the find/replace snap-in and the views it
// searches (host editors and grids implement it).
using System;
using System.Collections;

namespace Siemens.Welrator.Hmi.Utah.Framework
{
    /// <summary>
    /// A place in a view: object (row), property (column; -1 = before the first) and position in the text.
    /// </summary>
    public struct SearchPosition
    {
        public SearchPosition(int objectIndex, int propertyIndex, int stringPosition)
        {
            CurrentObjectIndex = objectIndex;
            CurrentPropertyIndex = propertyIndex;
            CurrentStringPosition = stringPosition;
        }

        public int CurrentObjectIndex;

        public int CurrentPropertyIndex;

        public int CurrentStringPosition;
    }

    /// <summary>
    /// The text of a clicked cell, offered to the search.
    /// </summary>
    public class StringSetEventArgs : EventArgs
    {
        public StringSetEventArgs(string setString)
        {
            SetString = setString;
        }

        public string SetString { get; private set; }
    }

    public delegate void StringSetEventHandler(object sender, StringSetEventArgs e);

    /// <summary>
    /// One replacement a grid is asked to make.
    /// </summary>
    public class ReplaceInfo
    {
        public ReplaceInfo(object searchObject, SearchPosition position, int oldLength, string newText, int occurrences)
        {
            SearchObject = searchObject;
            Position = position;
            OldLength = oldLength;
            NewText = newText;
            Occurrences = occurrences;
        }

        public object SearchObject { get; private set; }

        public SearchPosition Position { get; private set; }

        public int OldLength { get; private set; }

        public string NewText { get; private set; }

        public int Occurrences { get; private set; }
    }

    /// <summary>
    /// What every searchable view offers.
    /// </summary>
    public interface IFindReplaceBase
    {
        event StringSetEventHandler StringSet;

        /// <summary>
        /// Where the next search starts (the view's current place).
        /// </summary>
        SearchPosition SearchStartPosition { get; }

        /// <summary>
        /// Whether the property of the object can be replaced; (null, 0) asks whether the view can replace at all.
        /// </summary>
        bool CanReplace(object obj, int propertyIndex);

        void HighLightString(SearchPosition position, int length);

        bool ReplaceString(SearchPosition position, int length, string newString);
    }

    /// <summary>
    /// A view showing a list of objects with named properties.
    /// </summary>
    public interface IFindReplaceRegular
    {
        event EventHandler DataChanged;
        object[] GetSearchObjects();
        string[] GetPropertyNames();
    }

    /// <summary>
    /// A regular view that also searches within a selection and replaces with a direction.
    /// </summary>
    public interface IFindReplaceRegularExtended
    {
        event EventHandler DataChanged;
        int SelectedTextLength { get; }
        object[] GetSearchObjects();
        string[] GetPropertyNames();
        bool ReplaceString(SearchPosition position, int length, string newString, bool searchDown);
    }

    /// <summary>
    /// A grid: rows are fetched in sections, cells are read by column id.
    /// </summary>
    public interface IFindReplaceGrid
    {
        event EventHandler DataChanged;
        int TotalObjectCount { get; }
        object[] GetSearchObjects(int currentObjectIndex, bool getNext);
        string[] GetPropertyNames();
        object[] GetKeyValues();
        string[] GetColumnIdentifiers();
        string ReadCellDataToString(string columnIdentifier, object rowIdentifier);

        /// <summary>
        /// Makes the replacements (a list of <see cref="ReplaceInfo"/>); answers one bool per replacement.
        /// </summary>
        IList ReplaceList(IList list);

        void StopAutoSorting();
        void RestartAutoSorting();
    }

    /// <summary>
    /// A view of objects of mixed types: property names and key values by type.
    /// </summary>
    public interface IFindReplaceGeneral
    {
        event EventHandler DataChanged;
        int TotalObjectCount { get; }
        object[] GetSearchObjects(int currentObjectIndex, bool getNext);
        string[] GetPropertyNames(Type type);
        object[] GetKeyValues(Type type);
    }
}
