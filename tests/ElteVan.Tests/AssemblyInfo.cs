// The app keeps its state in statics (App.Container, App.AlertPresenter, the stand-ins), so test classes run one at a time.
[assembly: Xunit.CollectionBehavior (DisableTestParallelization = true)]
