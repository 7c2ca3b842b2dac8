namespace Brisalin.IBOSS.PRD.WCF.Services {
    using Brisalin.IBOSS.PRD.WCF.Contracts;
    using System.ServiceModel;
    using System.ServiceModel.Activation;
    using Brisalin.IBOSS.PRD.WCF.DataModels;


    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    [ServiceBehavior(UseSynchronizationContext = false, InstanceContextMode = InstanceContextMode.PerCall, ConcurrencyMode = ConcurrencyMode.Multiple, ConfigurationName = "PDAModuleService")]
    public partial class PDAModuleService : IPDAModule {
    }
}
