using Xunit;

// The client holds a named mutex for its whole run, so its tests run one at a time.
[CollectionDefinition("client", DisableParallelization = true)]
public class ClientCollection { }
