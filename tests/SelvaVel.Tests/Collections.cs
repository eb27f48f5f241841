using Xunit;

// The server binds fixed ports and holds a named mutex, so its tests run one at a time.
[CollectionDefinition("server", DisableParallelization = true)]
public class ServerCollection { }
