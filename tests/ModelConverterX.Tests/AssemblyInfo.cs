// The forms under test register with the one EventDistributor, whose events reach every registered form:
// tests running side by side would edit each other's models, so they run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
