namespace Mobile.Android
{
    /// <summary>
    /// Element that can be added only once, it has a number associated with it
    /// </summary>
    public interface IHierarchicalElement
    {
        int Number { get; }
        /// <summary>
        /// The number identifies the element, and a true Added flag keeps it from being added
        /// again.
        /// </summary>
        bool Added { get; set; }  // Used to indicate if the element has already been added, so it can't be added later on again
    }
}
