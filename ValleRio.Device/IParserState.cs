namespace ValleRio.Device
{
    /// <summary>
    /// One state of the reply parser; each line returns the state that takes the next line.
    /// </summary>
    public interface IParserState
    {
        IParserState ProcessIncomingLine(string line);
    }
}
