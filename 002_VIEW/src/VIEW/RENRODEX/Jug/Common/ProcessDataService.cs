namespace VIEW.RENRODEX.Jug.Common
{
    /// <summary>
    /// Turns the loaded launch sheet into the game's models: the objectives model's tables, then
    /// the resource model's resources, progressions, purchasables and hard prices, then resolves
    /// the value objects of both through the expression engine.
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
