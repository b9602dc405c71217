namespace VIEW.RENRODEX.Jug.Common
{
    /// <summary>
    /// Runs once the objectives model has built its tables from the launch sheet: fills the
    /// resource model (resources, progressions, purchasables, hard prices) from the same sheet,
    /// then resolves the value objects of both models through the expression engine.
    /// </summary>
    public class ProcessDataService : IProcessDataService
    {
        [Inject]
        public IObjectivesModel objectivesModel { get; set; }

        [Inject]
        public IResourceModel resourceModel { get; set; }

        public void ProcessData()
        {
            LaunchSpreadsheetJSON data = objectivesModel.spreadsheetData;
            if (data == null)
            {
                UnityEngine.Debug.LogWarning("ProcessDataService: no sheet data to process");
                return;
            }

            ResourceModel resources = resourceModel as ResourceModel;
            if (resources != null)
            {
                resources.Load(data);
            }

            objectivesModel.ResolveAllData();
            resourceModel.ResolveAllData();
        }
    }
}
