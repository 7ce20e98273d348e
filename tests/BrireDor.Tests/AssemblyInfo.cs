// The app under test lives in statics (Application.Current, the device stand-in), so tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
