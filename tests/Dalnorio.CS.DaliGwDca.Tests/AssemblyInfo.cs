using Xunit;

//! GatewayFunctionsBase holds the active function sequence in a static field (one per process, as in ETS):
//! the tests that drive gateway functions must not run at the same time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
