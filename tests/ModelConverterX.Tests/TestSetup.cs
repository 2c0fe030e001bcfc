// The tests share process-wide state: EventDistributor.Instance reaches every registered window, and Mono's
// Windows Forms stalls or disables forms when two threads show modal boxes at once. So they run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
