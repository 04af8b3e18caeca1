/*
 * Turns a service description into mock endpoint configuration for the simulator, through a
 * Windows Forms dialog. The user enters or browses to a WSDL address and presses Get WSDL, which
 * imports it, fills the tree and infers the endpoint name, config file name and handler map path.
 * Choosing the generate command on a tree node fills the inference combo and both grids from the
 * imported operations and builds the operation list. The create button checks that generation
 * happened, gathers the fields into settings and handler configuration, and passes them to a
 * service builder that writes the endpoint's artifacts and sample request and response messages.
 * State passes between these steps only through private fields, so the steps must run in that
 * order.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.ServiceModel.Description;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using ComponentFactory.Krypton.Toolkit;
using MockingBird.Simulator.Framework.Configuration;
using MockingBird.Simulator.Management;
using MockingBird.Studio.UI.Helpers;
using MockingBird.Studio.UI.UserControls;
using MockingBird.Studio.UI.UserControls.Model;
using Thinktecture.Tools.Wscf.Services.ServiceDescription.Contract;
using System.Diagnostics;
namespace MockingBird.Studio.UI
{
    /// <summary>
    /// Form holding the whole configure-and-create workflow; the designer layout lives in
    /// InitializeComponent at the end of the class.
    /// </summary>
    public  class Configurator : KryptonForm
    {
        
        #region INITIALISATION
        public Configurator()
        {
            // Must run first, because it creates tvwWsdlTree, which is subscribed to on the next
            // line.
            InitializeComponent();
            tvwWsdlTree.WsdlMenuClicked += WsdlMenuItemClicked;
            // Loads the simulator configuration and managers once per form; BuildService later
            // passes them to the service builder.
            InitializeDependencies();
        }
        #endregion INITIALISATION
        #region METHODS
        /// <summary>
        /// Handles the form load. Any default values are loaded here.
        /// </summary>
        private void HandleFormLoad()
        {
            // Set before InitializeDialogProperties, because the WSDL browse dialog takes its
            // starting folder from this text.
            txtWsdlUrl.Text = ConfigurationManager.AppSettings["default_config_wsdl_location"];
            InitializeDialogProperties();
        }
        /// <summary>
        /// Wsdls the menu item clicked.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="MockingBird.Studio.UI.UserControls.WsdlTreeEventArgs" /> instance containing the event data.</param>
        private void WsdlMenuItemClicked(object sender, WsdlTreeEventArgs e)
        {
            // The tree's command is passed on with the clicked item's name, and
            // ProcessCommandActions picks what to run.
            ProcessCommandActions(e.Command, e.ItemName);
        }
        /// <summary>
        /// Initializes the dependencies.
        /// </summary>
        private void InitializeDependencies()
        {
            simulatorAppConfig = DependencyHelper.GetAppConfig();
            // Needs the app configuration loaded on the line above.
            handlerConfigManager = DependencyHelper.GetHandlerConfigManager(simulatorAppConfig);
            folderManager = DependencyHelper.GetFolderManager();
        }
        /// <summary>
        /// Initializes the dialog properties.
        /// </summary>
        private void InitializeDialogProperties()
        {
            //WSDL Dialog Settings
            dlgWsdlBrowse.DefaultExt = "*.wsdl";
            // Only .wsdl files are offered by the browse dialog.
            dlgWsdlBrowse.Filter = "WSDL files (*.wsdl)|*.wsdl";
            // Cleared so the placeholder name set by the designer does not appear in the dialog.
            dlgWsdlBrowse.FileName = "";
            // The browse dialog starts in the folder of the current address text, if there is one.
            if (!string.IsNullOrEmpty(this.txtWsdlUrl.Text))
                dlgWsdlBrowse.InitialDirectory = Path.GetDirectoryName(this.txtWsdlUrl.Text);
            //Handler Map Dialog Settings
            dlgHandlerMapFileBrowse.DefaultExt = "*.config";
            // Only .config files are offered for the handler map.
            dlgHandlerMapFileBrowse.Filter = "CONFIG files (*.config)|*.config";
            dlgHandlerMapFileBrowse.FileName = "";
            //Root Folder Folder Browse Settings.
            if (!string.IsNullOrEmpty(ConfigurationManager.AppSettings["default_mb_root"]))
                this.txtSimulatorRoot.Text = ConfigurationManager.AppSettings["default_mb_root"];
            // Runs after the app setting may have replaced the root text, so the folder dialog
            // opens on the current root rather than the designer's default path.
            dlgSimulatorRootFolderBrowse.SelectedPath = this.txtSimulatorRoot.Text;
        }
        /// <summary>
        /// Loads the WSDL.
        /// </summary>
        private void LoadWsdl()
        {
            // Import failures are shown to the user instead of ending the form; the tree and the
            // generated flag then keep their previous state.
            try
            {
                var wsdlUrl = this.txtWsdlUrl.Text;
                // Kept in serviceDefinition, which the root element map, the operation list and
                // message generation all read later.
                serviceDefinition = MetadataHelper.ImportWsdl(wsdlUrl);
                WsdlDocumentCommands commandEntries = GetWsdlCommands();
                // The tree offers the commands built by GetWsdlCommands, so its menu can raise
                // GenerateDefaultConfig.
                tvwWsdlTree.LoadTree(serviceDefinition, commandEntries);
                // A newly loaded WSDL needs its own configuration generated.
                hasConfigBeenGenerated = false;

            }
            catch (Exception ex)
            {
                // Shows the full exception text, then puts focus back on the URL box so the
                // address can be corrected.
                MessageBox.Show(ex.ToString());
                txtWsdlUrl.Focus();
            }
        }
        /// <summary>
        /// Gets the WSDL commands.
        /// </summary>
        /// <returns>
        /// The Wsdl Document Commands list to be 
        /// </returns>
        private static WsdlDocumentCommands GetWsdlCommands()
        {
            // Builds the single service-level command the tree shows.
            WsdlDocumentCommands commands = new WsdlDocumentCommands();
            #region GENERATE CONFIGURATION
            // The same constant is used as command name, display text and action;
            // ProcessCommandActions matches on CommandName alone.
            CommandAction generateConfiguration = new
                CommandAction
                {
                    CommandName = GENERATE_DEFAULT,
                    DisplayName = GENERATE_DEFAULT,
                    Action = GENERATE_DEFAULT
                };
            commands.ServiceCommands.Add(generateConfiguration);
            #endregion GENERATE CONFIGURATION
            return commands;
        }
        /// <summary>
        /// Processes the command actions.
        /// </summary>
        /// <param name="action">The action.</param>
        /// <param name="itemName">Name of the item.</param>
        private void ProcessCommandActions(CommandAction action, string itemName)
        {
            // Command names other than GENERATE_DEFAULT are ignored, and itemName does not affect
            // the outcome.
            switch (action.CommandName)
            {
                case GENERATE_DEFAULT:
                    GenerateDefaultConfiguration();
                    break;
            }
        }
        /// <summary>
        /// Generates the default configuration.
        /// </summary>
        private void GenerateDefaultConfiguration()
        {
            // Order matters only in that each step reads serviceDefinition, so a WSDL must already
            // be loaded; the flag is set last, so a failure earlier leaves creation blocked.
            SetOperationInference();
            SetRootElementMap();
            SetOperationStrategies();
            hasConfigBeenGenerated = true;
        }
        /// <summary>
        /// Infers the name of the endpoint from the suppled wsdl url.
        /// </summary>
        private void InferEndpointName()
        {
            // Infers a name from the address shape: a file path or an .asmx/.svc query gives the
            // file name without extension, and a /MEX address gives the segment before the last
            // one. The matches are case-sensitive.
            var wsdlUrl = txtWsdlUrl.Text;
            try
            {
                Uri wsdlUri = new Uri(wsdlUrl);
                if (wsdlUri.IsFile)
                {
                    // For example a local file C:\wsdl\Orders.wsdl gives "Orders".
                    endpointName = Path.GetFileNameWithoutExtension(wsdlUri.LocalPath);
                }
                else if (wsdlUrl.Contains(".asmx?wsdl") || wsdlUrl.Contains(".svc?wsdl"))
                {
                    endpointName = Path.GetFileNameWithoutExtension(wsdlUri.LocalPath);
                }
                else if (wsdlUrl.Contains("/MEX"))
                {
                    endpointName = wsdlUri.Segments[wsdlUri.Segments.Length - 2].TrimEnd("/".ToCharArray());
                }
                else
                {
                    // No recognised form leaves the name empty, so InferConfigFilePath sets no
                    // config file name.
                    endpointName = string.Empty;
                }
            }
            catch (Exception ex)
            {
                // An address that is not a valid URI only writes a trace line; endpointName keeps
                // whatever value it had before.
                Trace.WriteLine(ex.ToString());
            }

            // Runs even after a failed parse, so the box always shows the current field value.
            txtEndpointName.Text = endpointName;
        }
        /// <summary>
        /// Infers the config file path.
        /// </summary>
        private void InferConfigFilePath()
        {
            if (!string.IsNullOrEmpty(endpointName))
            {
                // Skipped when no name was inferred, so config file name and root stay unset until
                // the endpoint box loses focus.
                SetConfigFilePath();
            }
        }
        /// <summary>
        /// Builds the config file path.
        /// </summary>
        private void SetConfigFilePath()
        {
            // Copies the root and endpoint name from their text boxes into fields, so later edits
            // in those boxes reach GetConfigSettings only when this runs again.
            simulatorRootFolder = this.txtSimulatorRoot.Text;
            endpointName = this.txtEndpointName.Text;
            // For example endpoint "Orders" gives "Orders.config".
            configFileName = endpointName + ".config";
            this.txtConfigFileName.Text = configFileName;
        }
        /// <summary>
        /// Sets the handler map file path.
        /// </summary>
        private void SetHandlerMapFilePath()
        {
            // The handler map always sits in the configured MockingBird configuration folder under
            // the fixed name handlerMap.config.
            string configFolder = ConfigurationManager.AppSettings["mockingbird_configuration_folder"];
            string filePath = Path.Combine(configFolder, "handlerMap.config");
            handlerMapFileName = filePath;
            this.txtHandlerMapFile.Text = filePath;
        }
        /// <summary>
        /// Sets the operation inference.
        /// </summary>
        private void SetOperationInference()
        {
            // Item order matters: index 2 below must select the root element map entry.
            String[] choices = new string[] { "SoapAction", "QueryString", "RequestRootElementMap", "SoapActionOperationMap" };
            this.cboOperationInference.Items.Clear();
            this.cboOperationInference.Items.AddRange(choices);
            // Index 2 is "RequestRootElementMap", matching the strategy stored on the next line.
            cboOperationInference.SelectedIndex = 2;
            inferenceStrategy = OperationInferenceStrategy.RequestRootElementOperationMap;
        }
        /// <summary>
        /// Sets the root element map.
        /// </summary>
        private void SetRootElementMap()
        {
            // The grid is bound to the same list object, so edits to the root element names in the
            // grid change requestRootMap, which GetConfigData sends.
            requestRootMap = BuildRootElementMapFromMetadata();
            // Designer columns are removed so the grid builds its columns from the bound list.
            this.gridMap.Columns.Clear();
            this.gridMap.DataSource = requestRootMap;

        }
        /// <summary>
        /// Sets the operation strategies.
        /// </summary>
        private void SetOperationStrategies()
        {
            // Builds one row per operation with default response settings.
            List<BindableOperationEntry> ops = BuildOperationsListFromMetadata();
            this.gridOperationSpec.Columns.Clear();
            this.gridOperationSpec.DataSource = ops;
            // After rebinding, the columns come from the list's properties; the second of them is
            // locked.
            this.gridOperationSpec.Columns[1].ReadOnly = true; //Make - ReadOnly.
            // operationMap is built from the rows as they are now, at generation time.
            ConvertBindableOperations(ops);
        }

        /// <summary>
        /// Builds the root element map from metadata.
        /// </summary>
        /// <returns>Returns a collection of mappings between each operation name and its corresponding request message root element name</returns>
        private List<OperationMapEntryType> BuildRootElementMapFromMetadata()
        {
            // One entry per operation, in the order the service definition lists them.
            List<OperationMapEntryType> itemList = new List<OperationMapEntryType>();
            OperationMapEntryType item;
            foreach (OperationDescription operation in serviceDefinition.Operations)
            {
                item = new OperationMapEntryType();
                item.OperationName = operation.Name;
                MessageDescription msg = ServiceDefinition.FindOperationMessage(operation, MessageDirection.Input);
                // The key is the name of the operation's input message, which the simulator
                // matches against the request root element.
                item.Key = ServiceDefinition.GetMessageName(msg);
                itemList.Add(item);
            }

            return itemList;
        }
        /// <summary>
        /// Builds the operations list from metadata.
        /// </summary>
        /// <returns>
        /// Returns collection of strategy types mapping for each operation found in the service definition file (wsdl)
        /// </returns>
        private List<BindableOperationEntry> BuildOperationsListFromMetadata()
        {
            List<BindableOperationEntry> ops = new List<BindableOperationEntry>();
            BindableOperationEntry item;
            foreach (OperationDescription operation in serviceDefinition.Operations)
            {
                item = new BindableOperationEntry();
                item.OperationName = operation.Name;
                // One-way operations get no response file, marked with the placeholder "--NA--".
                if (operation.IsOneWay)
                    item.IsOneWay = true;
                // Every operation starts with a static response and the UndefinedOperation error
                // type.
                item.ResponseBehavior = ResponseBehaviourType.Static;
                item.ErrorType = MockingBird.Simulator.Framework.Configuration.ErrorType.UndefinedOperation;
                if (operation.IsOneWay)
                    item.FileName = "--NA--";
                else
                    item.FileName = operation.Name + "Response.xml";
                ops.Add(item);
            }
            return ops;
        }
        /// <summary>
        /// Converts the bindable operations.
        /// </summary>
        /// <param name="sourceMap">The source map.</param>
        private void ConvertBindableOperations(List<BindableOperationEntry> sourceMap)
        {
            // Replaced rather than added to, so running generation twice does not duplicate
            // operations.
            operationMap = new List<OperationType>();
            OperationType ot;
            ResponseType resp;
            foreach (BindableOperationEntry bindEntry in sourceMap)
            {
                ot = new OperationType();
                ot.Name = bindEntry.OperationName;
                if (bindEntry.IsOneWay)
                {
                    // One-way operations get no response strategy and no response item.
                    ot.ResponseStrategy = ResponseStrategyType.None;
                }
                else
                {
                    // Other operations get the default strategy with a static response that points
                    // to the row's file name.
                    ot.ResponseStrategy = ResponseStrategyType.Default;
                    resp = new ResponseType();
                    resp.ResponseBehaviour = ResponseBehaviourType.Static;
                    resp.FileName = bindEntry.FileName;
                    resp.ErrorType = MockingBird.Simulator.Framework.Configuration.ErrorType.UndefinedOperation;
                    ot.Item = resp;
                    // Tells the configuration which choice Item holds; it must agree with the
                    // ResponseType set above.
                    ot.ItemElementName = ItemChoiceType.Static;
                }
                operationMap.Add(ot);
            }
        }
        /// <summary>
        /// Handles the Click event of the btnCreateConfiguration control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void btnCreateConfiguration_Click(object sender, EventArgs e)
        {
            HandleServiceAndConfigCreationEvent();
        }
        /// <summary>
        /// Handles the service and config creation event.
        /// </summary>
        private void HandleServiceAndConfigCreationEvent()
        {
            try
            {
                // Throws when generation has not run, so nothing is built and the message box
                // shows the reason.
                ValidateConfigCreation();
                ServiceConfigurationSettings configSettings = GetConfigSettings();
                HandlerConfiguration configData = GetConfigData();
                BuildService(configSettings, configData);
                // Reached only if every step before it succeeded; any exception skips this and
                // shows its text instead.
                string message = string.Format("Mock Endpoint {0} successfully created", configSettings.EndpointName);
                MessageBox.Show(message);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }
        /// <summary>
        /// Validates the config creation.
        /// </summary>
        /// <exception cref="System.InvalidOperationException">Config has not yet been created for this service endpoint. Please ensure that you right-click on the endpoint in the tree and select 'GenerateDefaultConfig' </exception>
        private void ValidateConfigCreation()
        {
            // Set only by GenerateDefaultConfiguration and cleared by each successful LoadWsdl, so
            // every newly loaded WSDL needs the generate command before creation.
            if (!hasConfigBeenGenerated)
            {
                throw new InvalidOperationException("Config has not yet been created for this service endpoint. Please ensure that you right-click on the endpoint in the tree and select 'GenerateDefaultConfig' ");
            }
        }
        /// <summary>
        /// Gets the config settings.
        /// </summary>
        /// <returns>The configuration settings to use when creating the service endpoint.</returns>
        private ServiceConfigurationSettings GetConfigSettings()
        {
            ServiceConfigurationSettings cfgSettings = new ServiceConfigurationSettings();
            // Taken from fields rather than text boxes; the root is set by SetConfigFilePath or
            // the folder browse dialog.
            cfgSettings.SimulatorRoot = simulatorRootFolder;
            cfgSettings.EndpointName = endpointName;
            cfgSettings.ConfigFileName = configFileName;
            // handlerMapFileName is set with its text box by SetHandlerMapFilePath.
            cfgSettings.HandlerMapFileName = handlerMapFileName;
            // Asks the builder to create the service folders along with the config.
            cfgSettings.CreateServiceFolders = true;
            return cfgSettings;
        }
        /// <summary>
        /// Gets the config data.
        /// </summary>
        /// <returns>The configuration data to use when creating the service endpoint</returns>
        private HandlerConfiguration GetConfigData()
        {
            HandlerConfiguration cfg = new HandlerConfiguration();
            cfg.ControlSettings = new HandlerConfigurationControlSettings();
            // The combo shows RequestRootElementOperationMap as "RequestRootElementMap".
            this.inferenceStrategy = (OperationInferenceStrategy)Enum.Parse(typeof(OperationInferenceStrategy), cboOperationInference.Text.Replace("RootElementMap", "RootElementOperationMap"));
            cfg.ControlSettings.OperationInferenceStrategy = this.inferenceStrategy;
            // The grid-bound list and the operation list both come from the last run of
            // GenerateDefaultConfiguration.
            cfg.RequestRootElementOperationMap = requestRootMap;
            cfg.Operations = operationMap;
            return cfg;
        }
        /// <summary>
        /// Builds the service.
        /// </summary>
        /// <param name="configSettings">The configuration settings.</param>
        /// <param name="configData">The configuration data.</param>
        private void BuildService(ServiceConfigurationSettings configSettings, HandlerConfiguration configData)
        {
            //Build the service.
            serviceBuilder = DependencyHelper.GetServiceBuilder(folderManager, handlerConfigManager, simulatorAppConfig, configSettings);
            // A builder is created for each creation with the current settings; the calls that
            // follow run in this order, and an exception in any of them stops the rest.
            serviceBuilder.UpdateConfigSettings(configSettings);
            serviceBuilder.CreateServiceArtifacts();
            serviceBuilder.CreateEndpointConfiguration(configData);
            serviceBuilder.CreateHandlerMapping();
            // Messages are generated after the endpoint files are created and before they are
            // saved, from the names the tree currently reports.
            GenerateRequestMessages();
            GenerateResponseMessages();
            serviceBuilder.SaveRequestMessages(requestMessages);
            serviceBuilder.SaveResponseMessages(responseMessages);
            
        }
        /// <summary>
        /// Generates the request messages.
        /// </summary>
        private void GenerateRequestMessages()
        {
            // Each name from the tree is looked up in the service definition, and sample XML
            // documents are generated against its schema set.
            this.requestMsgNames = tvwWsdlTree.GetRequestMessageNames();
            List<MessageDescription> requestMsgDescriptions = new List<MessageDescription>();
            MessageDescription msgDesc;
            foreach (string reqMsgName in requestMsgNames)
            {
                msgDesc = serviceDefinition.FindMessage(reqMsgName);
                requestMsgDescriptions.Add(msgDesc);
            }
            // Stored in requestMessages, which BuildService passes to SaveRequestMessages.
            requestMessages = MessageHelper.GenerateInstances(requestMsgDescriptions, serviceDefinition.SchemaSet);
        }
        /// <summary>
        /// Generates the response messages.
        /// </summary>
        private void GenerateResponseMessages()
        {
            // Same steps as the request side, using the tree's response message names.
            this.responseMsgNames = tvwWsdlTree.GetResponseMessageNames();
            List<MessageDescription> responseMsgDescriptions = new List<MessageDescription>();
            MessageDescription msgDesc;
            foreach (string responseMsgName in responseMsgNames)
            {
                msgDesc = serviceDefinition.FindMessage(responseMsgName);
                responseMsgDescriptions.Add(msgDesc);
            }
            // Stored in responseMessages, which BuildService passes to SaveResponseMessages.
            responseMessages = MessageHelper.GenerateInstances(responseMsgDescriptions, serviceDefinition.SchemaSet);
        }
        #endregion METHODS

        #region EVENT HANDLERS
        /// <summary>
        /// Handles the Load event of the ServiceConfig control.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void ServiceConfig_Load(object sender, EventArgs e)
        {
            // Wired to the form's Load event in InitializeComponent.
            HandleFormLoad();

        }
        /// <summary>
        /// Handles the Click event of the btnWsdlBrowse control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void btnWsdlBrowse_Click(object sender, EventArgs e)
        {
            // Only an OK result replaces the URL text; cancelling leaves it as it was.
            DialogResult result = dlgWsdlBrowse.ShowDialog();
            if (result == DialogResult.OK)
            {
                this.txtWsdlUrl.Text = dlgWsdlBrowse.FileName;
            }
        }
        /// <summary>
        /// Handles the Click event of the btnSimulatorRootBrowse control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void btnSimulatorRootBrowse_Click(object sender, EventArgs e)
        {
            // Updates both the field and the text box, so GetConfigSettings sees the chosen root
            // even before SetConfigFilePath runs again.
            DialogResult result = dlgSimulatorRootFolderBrowse.ShowDialog();
            if (result == DialogResult.OK)
            {
                simulatorRootFolder = dlgSimulatorRootFolderBrowse.SelectedPath;
                this.txtSimulatorRoot.Text = simulatorRootFolder;
            }
        }
        /// <summary>
        /// Handles the Click event of the btnHandlerMapFileBrowse control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void btnHandlerMapFileBrowse_Click(object sender, EventArgs e)
        {
            // Sets both the field and the read-only text box that shows it.
            DialogResult result = dlgHandlerMapFileBrowse.ShowDialog();
            if (result == DialogResult.OK)
            {
                handlerMapFileName = dlgHandlerMapFileBrowse.FileName;
                this.txtHandlerMapFile.Text = handlerMapFileName;
            }
        }
        /// <summary>
        /// Handles the Click event of the btnGetWsdl control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void btnGetWsdl_Click(object sender, EventArgs e)
        {
            // Runs in this order because each step uses what the one before set: the URL, then the
            // inferred endpoint name, then the config file name.
            LoadWsdl();
            InferEndpointName();
            InferConfigFilePath();
            SetHandlerMapFilePath();
        }
        /// <summary>
        /// Handles the Leave event of the txtEndpointName control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void txtEndpointName_Leave(object sender, EventArgs e)
        {
            // Recomputes the config file name from whatever endpoint name the user typed.
            SetConfigFilePath();
        }
        #endregion EVENT HANDLERS

        #region Constants
		/// <summary>
		/// Shared by the tree command and the switch in ProcessCommandActions, so both always
		/// agree.
		/// </summary>
		private const string GENERATE_DEFAULT = "GenerateDefaultConfig";
		#endregion Constants
        
		        /// <summary>
		        /// Container for designer components such as the Krypton manager and tooltip,
		        /// released in Dispose.
		        /// </summary>
		        private System.ComponentModel.IContainer components = null;

		        
		        /// <summary>
		        /// Disposes the designer container only on explicit disposal, then lets the base
		        /// form release itself.
		        /// </summary>
		        protected override void Dispose(bool disposing)
		        {
		            if (disposing && (components != null))
		            {
		                components.Dispose();
		            }
		            base.Dispose(disposing);
		        }
		#region Variables
		        /// <summary>
		        /// Controls created and laid out by InitializeComponent.
		        /// </summary>
		        private ComponentFactory.Krypton.Toolkit.KryptonManager kryptonManager;
		        private ComponentFactory.Krypton.Toolkit.KryptonPanel kryptonPanel;
		        private ComponentFactory.Krypton.Toolkit.KryptonSplitContainer kryptonSplitContainer1;
		        private ComponentFactory.Krypton.Toolkit.KryptonHeader hdrTree;
		        private ComponentFactory.Krypton.Toolkit.KryptonHeader hdrConfig;
		        private ComponentFactory.Krypton.Toolkit.KryptonGroupBox gpWsdlInfo;
		        private ComponentFactory.Krypton.Toolkit.KryptonButton btnGetWsdl;
		        private ComponentFactory.Krypton.Toolkit.KryptonButton btnWsdlBrowse;
		        private ComponentFactory.Krypton.Toolkit.KryptonTextBox txtWsdlUrl;
		        private ComponentFactory.Krypton.Toolkit.KryptonLabel lblWsdlUrl;
		        private System.Windows.Forms.OpenFileDialog dlgWsdlBrowse;
		        private System.Windows.Forms.TabControl xtbConfigurationData;
		        private System.Windows.Forms.TabPage xtbService;
		        private System.Windows.Forms.TabPage xtbOperations;
		        private ComponentFactory.Krypton.Toolkit.KryptonTextBox txtConfigFileName;
		        private ComponentFactory.Krypton.Toolkit.KryptonLabel lblConfigFileName;
		        private MockingBird.Studio.UI.UserControls.WsdlTree tvwWsdlTree;
		        private ComponentFactory.Krypton.Toolkit.KryptonLabel lblOpSpec;
		        private ComponentFactory.Krypton.Toolkit.KryptonDataGridView gridOperationSpec;
		        private System.Windows.Forms.DataGridViewTextBoxColumn OperationName;
		        private System.Windows.Forms.DataGridViewCheckBoxColumn IsOneWay;
		        private System.Windows.Forms.DataGridViewComboBoxColumn ResponseBehavior;
		        private System.Windows.Forms.DataGridViewComboBoxColumn ErrorType;
		        private System.Windows.Forms.DataGridViewTextBoxColumn FileName;
		        private ComponentFactory.Krypton.Toolkit.KryptonButton btnSimulatorRootBrowse;
		        private System.Windows.Forms.OpenFileDialog dlgHandlerMapFileBrowse;
		        private ComponentFactory.Krypton.Toolkit.KryptonLabel lblSimulatorRoot;
		        private ComponentFactory.Krypton.Toolkit.KryptonTextBox txtSimulatorRoot;
		        private System.Windows.Forms.ToolTip toolTipGeneral;
		        private System.Windows.Forms.FolderBrowserDialog dlgSimulatorRootFolderBrowse;
		        private ComponentFactory.Krypton.Toolkit.KryptonTextBox txtEndpointName;
		        private ComponentFactory.Krypton.Toolkit.KryptonLabel lblEndpointName;
		        private System.Windows.Forms.GroupBox gpControlSettings;
		        private ComponentFactory.Krypton.Toolkit.KryptonLabel lblOpInference;
		        private ComponentFactory.Krypton.Toolkit.KryptonComboBox cboOperationInference;
		        private ComponentFactory.Krypton.Toolkit.KryptonDataGridView gridMap;
		        private System.Windows.Forms.DataGridViewTextBoxColumn Operation;
		        private System.Windows.Forms.DataGridViewTextBoxColumn RootElement;
		        private ComponentFactory.Krypton.Toolkit.KryptonLabel lblMap;
		        private ComponentFactory.Krypton.Toolkit.KryptonButton btnCreateConfiguration;
		        private ComponentFactory.Krypton.Toolkit.KryptonLabel lblHandlerMapFile;
		        private ComponentFactory.Krypton.Toolkit.KryptonTextBox txtHandlerMapFile;
		        
		        #region private variables.
		        //service definition (using wscf API)
		        private ServiceDefinition serviceDefinition;
		        /// <summary>
		        /// Working state shared by the load, generate and create steps of the workflow.
		        /// </summary>
		        private string simulatorRootFolder;
		        private string endpointName;
		        private string configFileName;
		        private string handlerMapFileName;
		        private OperationInferenceStrategy inferenceStrategy;
		        private List<OperationMapEntryType> requestRootMap;
		        private List<OperationType> operationMap;
		        /// <summary>
		        /// Gate checked by ValidateConfigCreation before anything is built.
		        /// </summary>
		        private bool hasConfigBeenGenerated;
		        private List<string> requestMsgNames;
		        private List<string> responseMsgNames;
		        private List<XmlDocument> requestMessages;
		        private List<XmlDocument> responseMessages;
		                /// <summary>
		                /// Created anew by each BuildService call.
		                /// </summary>
		                private IServiceBuilder serviceBuilder;
		        private ApplicationConfiguration simulatorAppConfig;
		        private IHandlerConfigurationManager handlerConfigManager;
		        private IFolderManager folderManager;
		        #endregion private variables.
		#endregion
		#region Methods
		/// <summary>
		/// Creates the controls, nests them in panels, tabs and the split container, and wires the
		/// click, leave and form load handlers the workflow depends on.
		/// </summary>
		private void InitializeComponent()
        {
			this.components = new System.ComponentModel.Container();
			this.kryptonManager = new ComponentFactory.Krypton.Toolkit.KryptonManager(this.components);
            this.kryptonPanel = new ComponentFactory.Krypton.Toolkit.KryptonPanel();
			this.btnCreateConfiguration = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            this.kryptonSplitContainer1 = new ComponentFactory.Krypton.Toolkit.KryptonSplitContainer();
			this.tvwWsdlTree = new MockingBird.Studio.UI.UserControls.WsdlTree();
            this.hdrTree = new ComponentFactory.Krypton.Toolkit.KryptonHeader();
			this.xtbConfigurationData = new System.Windows.Forms.TabControl();
			this.xtbService = new System.Windows.Forms.TabPage();
			this.xtbOperations = new System.Windows.Forms.TabPage();
			this.txtHandlerMapFile = new ComponentFactory.Krypton.Toolkit.KryptonTextBox();
			this.lblHandlerMapFile = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
			this.gpControlSettings = new System.Windows.Forms.GroupBox();
			this.lblOpInference = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
			this.cboOperationInference = new ComponentFactory.Krypton.Toolkit.KryptonComboBox();
			this.gridMap = new ComponentFactory.Krypton.Toolkit.KryptonDataGridView();
			this.Operation = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.RootElement = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.lblMap = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
			this.txtEndpointName = new ComponentFactory.Krypton.Toolkit.KryptonTextBox();
			this.lblEndpointName = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
			this.txtSimulatorRoot = new ComponentFactory.Krypton.Toolkit.KryptonTextBox();
			this.lblSimulatorRoot = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
			this.btnSimulatorRootBrowse = new ComponentFactory.Krypton.Toolkit.KryptonButton();
			this.txtConfigFileName = new ComponentFactory.Krypton.Toolkit.KryptonTextBox();
			this.lblConfigFileName = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
			this.lblOpSpec = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
			this.gridOperationSpec = new ComponentFactory.Krypton.Toolkit.KryptonDataGridView();
			this.OperationName = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.IsOneWay = new System.Windows.Forms.DataGridViewCheckBoxColumn();
			this.ResponseBehavior = new System.Windows.Forms.DataGridViewComboBoxColumn();
			this.ErrorType = new System.Windows.Forms.DataGridViewComboBoxColumn();
			this.FileName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.hdrConfig = new ComponentFactory.Krypton.Toolkit.KryptonHeader();
            this.gpWsdlInfo = new ComponentFactory.Krypton.Toolkit.KryptonGroupBox();
			this.btnGetWsdl = new ComponentFactory.Krypton.Toolkit.KryptonButton();
			this.btnWsdlBrowse = new ComponentFactory.Krypton.Toolkit.KryptonButton();
			this.txtWsdlUrl = new ComponentFactory.Krypton.Toolkit.KryptonTextBox();
			this.lblWsdlUrl = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
			this.dlgWsdlBrowse = new System.Windows.Forms.OpenFileDialog();
			this.dlgHandlerMapFileBrowse = new System.Windows.Forms.OpenFileDialog();
			this.toolTipGeneral = new System.Windows.Forms.ToolTip(this.components);
			this.dlgSimulatorRootFolderBrowse = new System.Windows.Forms.FolderBrowserDialog();
			((System.ComponentModel.ISupportInitialize)(this.kryptonPanel)).BeginInit();
			this.kryptonPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.kryptonSplitContainer1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.kryptonSplitContainer1.Panel1)).BeginInit();
			this.kryptonSplitContainer1.Panel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.kryptonSplitContainer1.Panel2)).BeginInit();
			this.kryptonSplitContainer1.Panel2.SuspendLayout();
			this.kryptonSplitContainer1.SuspendLayout();
			this.xtbConfigurationData.SuspendLayout();
			this.xtbService.SuspendLayout();
			this.gpControlSettings.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.cboOperationInference)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gridMap)).BeginInit();
			this.xtbOperations.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.gridOperationSpec)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gpWsdlInfo)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gpWsdlInfo.Panel)).BeginInit();
			this.gpWsdlInfo.Panel.SuspendLayout();
			this.gpWsdlInfo.SuspendLayout();
			this.SuspendLayout();
			// 
			// kryptonPanel
			// 
            this.kryptonPanel.Controls.Add(this.btnCreateConfiguration);
            this.kryptonPanel.Controls.Add(this.kryptonSplitContainer1);
			this.kryptonPanel.Controls.Add(this.gpWsdlInfo);
			this.kryptonPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.kryptonPanel.Location = new System.Drawing.Point(0, 0);
			this.kryptonPanel.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
			this.kryptonPanel.Name = "kryptonPanel";
			this.kryptonPanel.Size = new System.Drawing.Size(1329, 829);
			this.kryptonPanel.TabIndex = 0;
			// 
			// btnCreateConfiguration
			// 
			this.btnCreateConfiguration.Location = new System.Drawing.Point(526, 773);
			this.btnCreateConfiguration.Name = "btnCreateConfiguration";
			this.btnCreateConfiguration.Size = new System.Drawing.Size(438, 44);
			this.btnCreateConfiguration.TabIndex = 2;
			this.toolTipGeneral.SetToolTip(this.btnCreateConfiguration, "Generates a config file (and associated  service folders) with defaults ");
			this.btnCreateConfiguration.Values.Text = "Generate Service Endpoint";
			this.btnCreateConfiguration.Click += new System.EventHandler(this.btnCreateConfiguration_Click);
			// 
			// kryptonSplitContainer1
			// 
            this.kryptonSplitContainer1.Cursor = System.Windows.Forms.Cursors.Default;
			this.kryptonSplitContainer1.Location = new System.Drawing.Point(13, 166);
			this.kryptonSplitContainer1.Name = "kryptonSplitContainer1";
			// 
			// kryptonSplitContainer1.Panel1
			// 
			this.kryptonSplitContainer1.Panel1.Controls.Add(this.tvwWsdlTree);
			this.kryptonSplitContainer1.Panel1.Controls.Add(this.hdrTree);
			// 
			// kryptonSplitContainer1.Panel2
			// 
			this.kryptonSplitContainer1.Panel2.Controls.Add(this.xtbConfigurationData);
			this.kryptonSplitContainer1.Panel2.Controls.Add(this.hdrConfig);
			this.kryptonSplitContainer1.Size = new System.Drawing.Size(1287, 601);
			this.kryptonSplitContainer1.SplitterDistance = 405;
			this.kryptonSplitContainer1.TabIndex = 1;
			// 
			// tvwWsdlTree
			// 
			this.tvwWsdlTree.AutoSize = true;
			this.tvwWsdlTree.BackColor = System.Drawing.Color.Transparent;
			this.tvwWsdlTree.Location = new System.Drawing.Point(4, 47);
			this.tvwWsdlTree.Name = "tvwWsdlTree";
			this.tvwWsdlTree.Size = new System.Drawing.Size(392, 498);
			this.tvwWsdlTree.TabIndex = 1;
			// 
			// hdrTree
			// 
			this.hdrTree.Location = new System.Drawing.Point(4, 3);
			this.hdrTree.Name = "hdrTree";
			this.hdrTree.Size = new System.Drawing.Size(126, 44);
			this.hdrTree.TabIndex = 0;
            this.hdrTree.Values.Description = "";
			this.hdrTree.Values.Heading = "Service";
			// 
			// xtbConfigurationData
			// 
			this.xtbConfigurationData.Location = new System.Drawing.Point(7, 47);
			this.xtbConfigurationData.Name = "xtbConfigurationData";
			this.xtbConfigurationData.SelectedTab = this.xtbService;
			this.xtbConfigurationData.Size = new System.Drawing.Size(849, 528);
			this.xtbConfigurationData.TabIndex = 1;
			this.xtbConfigurationData.TabPages.AddRange(new System.Windows.Forms.TabPage[] {
            this.xtbService,
            this.xtbOperations});
			// 
			// xtbService
			// 
			this.xtbService.Controls.Add(this.txtHandlerMapFile);
			this.xtbService.Controls.Add(this.lblHandlerMapFile);
			this.xtbService.Controls.Add(this.gpControlSettings);
			this.xtbService.Controls.Add(this.txtEndpointName);
			this.xtbService.Controls.Add(this.lblEndpointName);
			this.xtbService.Controls.Add(this.txtSimulatorRoot);
			this.xtbService.Controls.Add(this.lblSimulatorRoot);
			this.xtbService.Controls.Add(this.btnSimulatorRootBrowse);
			this.xtbService.Controls.Add(this.txtConfigFileName);
			this.xtbService.Controls.Add(this.lblConfigFileName);
			this.xtbService.Name = "xtbService";
			this.xtbService.Size = new System.Drawing.Size(842, 493);
			this.xtbService.Text = "Service";
			// 
			// txtHandlerMapFile
			// 
			this.txtHandlerMapFile.Location = new System.Drawing.Point(216, 124);
			this.txtHandlerMapFile.Name = "txtHandlerMapFile";
			this.txtHandlerMapFile.ReadOnly = true;
			this.txtHandlerMapFile.Size = new System.Drawing.Size(434, 28);
			this.txtHandlerMapFile.TabIndex = 15;
			// 
			// lblHandlerMapFile
			// 
			this.lblHandlerMapFile.Location = new System.Drawing.Point(60, 123);
			this.lblHandlerMapFile.Name = "lblHandlerMapFile";
			this.lblHandlerMapFile.Size = new System.Drawing.Size(142, 29);
			this.lblHandlerMapFile.TabIndex = 14;
			this.toolTipGeneral.SetToolTip(this.lblHandlerMapFile, "Based on Configuration Settings. Cannot be changed.");
			this.lblHandlerMapFile.Values.Text = "HandlerMapFile";
			// 
			// gpControlSettings
			// 
			this.gpControlSettings.Controls.Add(this.lblOpInference);
			this.gpControlSettings.Controls.Add(this.cboOperationInference);
			this.gpControlSettings.Controls.Add(this.gridMap);
			this.gpControlSettings.Controls.Add(this.lblMap);
			this.gpControlSettings.Location = new System.Drawing.Point(24, 185);
			this.gpControlSettings.Name = "gpControlSettings";
			this.gpControlSettings.Size = new System.Drawing.Size(721, 283);
			this.gpControlSettings.TabIndex = 13;
			this.gpControlSettings.TabStop = false;
			this.gpControlSettings.Text = "Control Settings";
			// 
			// lblOpInference
			// 
			this.lblOpInference.Location = new System.Drawing.Point(21, 41);
			this.lblOpInference.Name = "lblOpInference";
			this.lblOpInference.Size = new System.Drawing.Size(176, 29);
			this.lblOpInference.TabIndex = 8;
			this.lblOpInference.Values.Text = "Operation Inference";
			// 
			// cboOperationInference
			// 
			this.cboOperationInference.DropDownWidth = 499;
			this.cboOperationInference.Location = new System.Drawing.Point(192, 41);
			this.cboOperationInference.Name = "cboOperationInference";
			this.cboOperationInference.Size = new System.Drawing.Size(499, 29);
			this.cboOperationInference.TabIndex = 9;
			// 
			// gridMap
			// 
			this.gridMap.AllowUserToAddRows = false;
			this.gridMap.AllowUserToDeleteRows = false;
			this.gridMap.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
			this.gridMap.ColumnHeadersHeight = 40;
			this.gridMap.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Operation,
            this.RootElement});
			this.gridMap.Location = new System.Drawing.Point(21, 111);
			this.gridMap.Name = "gridMap";
			this.gridMap.RowHeadersWidth = 60;
			this.gridMap.RowTemplate.Height = 28;
			this.gridMap.Size = new System.Drawing.Size(679, 155);
			this.gridMap.TabIndex = 11;
			// 
			// Operation
			// 
			this.Operation.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
			this.Operation.DataPropertyName = "Operation";
            this.Operation.HeaderText = "Operation";
			this.Operation.Name = "Operation";
			this.Operation.ReadOnly = true;
			this.Operation.ToolTipText = "Operation";
			this.Operation.Width = 121;
			// 
			// RootElement
			// 
			this.RootElement.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
			this.RootElement.HeaderText = "RootElementName";
			this.RootElement.Name = "RootElement";
			this.RootElement.ToolTipText = "RootElementName";
			this.RootElement.Width = 190;
			// 
			// lblMap
			// 
			this.lblMap.Location = new System.Drawing.Point(21, 76);
			this.lblMap.Name = "lblMap";
			this.lblMap.Size = new System.Drawing.Size(165, 29);
			this.lblMap.TabIndex = 10;
			this.lblMap.Values.Text = "Root Element Map";
			// 
			// txtEndpointName
			// 
			this.txtEndpointName.Location = new System.Drawing.Point(212, 49);
			this.txtEndpointName.Name = "txtEndpointName";
			this.txtEndpointName.Size = new System.Drawing.Size(438, 28);
			this.txtEndpointName.TabIndex = 12;
			this.txtEndpointName.Leave += new System.EventHandler(this.txtEndpointName_Leave);
			// 
			// lblEndpointName
			// 
			this.lblEndpointName.Location = new System.Drawing.Point(67, 48);
			this.lblEndpointName.Name = "lblEndpointName";
			this.lblEndpointName.Size = new System.Drawing.Size(135, 29);
			this.lblEndpointName.TabIndex = 11;
			this.toolTipGeneral.SetToolTip(this.lblEndpointName, "Location of MockingBird Service Root Folder\r\n");
			this.lblEndpointName.Values.Text = "EndpointName";
			// 
			// txtSimulatorRoot
			// 
			this.txtSimulatorRoot.Location = new System.Drawing.Point(212, 13);
			this.txtSimulatorRoot.Name = "txtSimulatorRoot";
			this.txtSimulatorRoot.Size = new System.Drawing.Size(438, 28);
			this.txtSimulatorRoot.TabIndex = 10;
			// 
			// lblSimulatorRoot
			// 
			this.lblSimulatorRoot.Location = new System.Drawing.Point(67, 13);
			this.lblSimulatorRoot.Name = "lblSimulatorRoot";
			this.lblSimulatorRoot.Size = new System.Drawing.Size(135, 29);
			this.lblSimulatorRoot.TabIndex = 9;
			this.toolTipGeneral.SetToolTip(this.lblSimulatorRoot, "Location of MockingBird Service Root Folder\r\n");
			this.lblSimulatorRoot.Values.Text = "Simulator Root";
			// 
			// btnSimulatorRootBrowse
			// 
			this.btnSimulatorRootBrowse.Location = new System.Drawing.Point(656, 14);
			this.btnSimulatorRootBrowse.Name = "btnSimulatorRootBrowse";
			this.btnSimulatorRootBrowse.Size = new System.Drawing.Size(53, 29);
			this.btnSimulatorRootBrowse.TabIndex = 4;
			this.btnSimulatorRootBrowse.Values.Text = "...";
			this.btnSimulatorRootBrowse.Click += new System.EventHandler(this.btnSimulatorRootBrowse_Click);
			// 
			// txtConfigFileName
			// 
			this.txtConfigFileName.Location = new System.Drawing.Point(212, 87);
			this.txtConfigFileName.Name = "txtConfigFileName";
			this.txtConfigFileName.Size = new System.Drawing.Size(438, 28);
			this.txtConfigFileName.TabIndex = 1;
			// 
			// lblConfigFileName
			// 
			this.lblConfigFileName.Location = new System.Drawing.Point(103, 88);
			this.lblConfigFileName.Name = "lblConfigFileName";
			this.lblConfigFileName.Size = new System.Drawing.Size(99, 29);
			this.lblConfigFileName.TabIndex = 0;
			this.lblConfigFileName.Values.Text = "Config File";
			// 
			// xtbOperations
			// 
			this.xtbOperations.Controls.Add(this.lblOpSpec);
			this.xtbOperations.Controls.Add(this.gridOperationSpec);
			this.xtbOperations.Name = "xtbOperations";
			this.xtbOperations.Size = new System.Drawing.Size(842, 493);
			this.xtbOperations.Text = "Operations";
			// 
			// lblOpSpec
			// 
			this.lblOpSpec.Location = new System.Drawing.Point(12, 14);
			this.lblOpSpec.Name = "lblOpSpec";
			this.lblOpSpec.Size = new System.Drawing.Size(154, 29);
			this.lblOpSpec.TabIndex = 10;
			this.lblOpSpec.Values.Text = "Operation Config";
			// 
			// gridOperationSpec
			// 
			this.gridOperationSpec.AllowUserToDeleteRows = false;
			this.gridOperationSpec.ColumnHeadersHeight = 40;
			this.gridOperationSpec.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.OperationName,
            this.IsOneWay,
            this.ResponseBehavior,
            this.ErrorType,
            this.FileName});
			this.gridOperationSpec.Location = new System.Drawing.Point(15, 49);
			this.gridOperationSpec.Name = "gridOperationSpec";
			this.gridOperationSpec.RowTemplate.Height = 28;
			this.gridOperationSpec.Size = new System.Drawing.Size(721, 174);
			this.gridOperationSpec.TabIndex = 9;
			// 
			// OperationName
			// 
			this.OperationName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
			this.OperationName.Frozen = true;
			this.OperationName.HeaderText = "Operation";
			this.OperationName.Name = "OperationName";
			this.OperationName.ReadOnly = true;
			this.OperationName.Width = 121;
			// 
			// IsOneWay
			// 
			this.IsOneWay.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
			this.IsOneWay.HeaderText = "IsOneWay";
			this.IsOneWay.Name = "IsOneWay";
			this.IsOneWay.ReadOnly = true;
			// 
			// ResponseBehavior
			// 
			this.ResponseBehavior.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
			this.ResponseBehavior.HeaderText = "ResponseBehavior";
			this.ResponseBehavior.Name = "ResponseBehavior";
			this.ResponseBehavior.Width = 167;
			// 
			// ErrorType
			// 
			this.ErrorType.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
			this.ErrorType.HeaderText = "ErrorType";
			this.ErrorType.Name = "ErrorType";
			this.ErrorType.Width = 98;
			// 
			// FileName
			// 
			this.FileName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
			this.FileName.HeaderText = "FileName";
			this.FileName.Name = "FileName";
			this.FileName.Width = 114;
			// 
			// hdrConfig
			// 
			this.hdrConfig.Location = new System.Drawing.Point(4, 3);
			this.hdrConfig.Name = "hdrConfig";
			this.hdrConfig.Size = new System.Drawing.Size(215, 44);
			this.hdrConfig.TabIndex = 0;
            this.hdrConfig.Values.Description = "";
			this.hdrConfig.Values.Heading = "Configuration";
			// 
			// gpWsdlInfo
			// 
			this.gpWsdlInfo.Location = new System.Drawing.Point(13, 13);
			this.gpWsdlInfo.Name = "gpWsdlInfo";
			// 
			// gpWsdlInfo.Panel
			// 
			this.gpWsdlInfo.Panel.Controls.Add(this.btnGetWsdl);
			this.gpWsdlInfo.Panel.Controls.Add(this.btnWsdlBrowse);
			this.gpWsdlInfo.Panel.Controls.Add(this.txtWsdlUrl);
			this.gpWsdlInfo.Panel.Controls.Add(this.lblWsdlUrl);
			this.gpWsdlInfo.Size = new System.Drawing.Size(1287, 150);
			this.gpWsdlInfo.TabIndex = 0;
			this.gpWsdlInfo.Values.Heading = "WSDL Info";
			// 
			// btnGetWsdl
			// 
			this.btnGetWsdl.Location = new System.Drawing.Point(455, 63);
			this.btnGetWsdl.Name = "btnGetWsdl";
			this.btnGetWsdl.Size = new System.Drawing.Size(208, 38);
			this.btnGetWsdl.TabIndex = 3;
			this.btnGetWsdl.Values.Text = "Get WSDL";
			this.btnGetWsdl.Click += new System.EventHandler(this.btnGetWsdl_Click);
			// 
			// btnWsdlBrowse
			// 
			this.btnWsdlBrowse.Location = new System.Drawing.Point(1083, 18);
			this.btnWsdlBrowse.Name = "btnWsdlBrowse";
			this.btnWsdlBrowse.Size = new System.Drawing.Size(90, 29);
			this.btnWsdlBrowse.TabIndex = 2;
			this.btnWsdlBrowse.Values.Text = "...";
			this.btnWsdlBrowse.Click += new System.EventHandler(this.btnWsdlBrowse_Click);
			// 
			// txtWsdlUrl
			// 
			this.txtWsdlUrl.Location = new System.Drawing.Point(166, 18);
			this.txtWsdlUrl.Name = "txtWsdlUrl";
			this.txtWsdlUrl.Size = new System.Drawing.Size(910, 28);
			this.txtWsdlUrl.TabIndex = 1;
			// 
			// lblWsdlUrl
			// 
			this.lblWsdlUrl.Location = new System.Drawing.Point(16, 18);
			this.lblWsdlUrl.Name = "lblWsdlUrl";
			this.lblWsdlUrl.Size = new System.Drawing.Size(99, 29);
			this.lblWsdlUrl.TabIndex = 0;
			this.lblWsdlUrl.Values.Text = "WSDL URL";
			// 
			// dlgWsdlBrowse
			// 
			this.dlgWsdlBrowse.FileName = "selectedWsdlFileName";
			// 
			// dlgHandlerMapFileBrowse
			// 
			this.dlgHandlerMapFileBrowse.FileName = "selectedHandlerMapFileName";
			// 
			// dlgSimulatorRootFolderBrowse
			// 
			this.dlgSimulatorRootFolderBrowse.SelectedPath = "C:\\inetpub\\wwwroot";
			// 
			// Configurator
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 20F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(1329, 829);
			this.Controls.Add(this.kryptonPanel);
			this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
			this.Name = "Configurator";
			this.Text = "Service Configurator";
			this.Load += new System.EventHandler(this.ServiceConfig_Load);
			((System.ComponentModel.ISupportInitialize)(this.kryptonPanel)).EndInit();
			this.kryptonPanel.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.kryptonSplitContainer1.Panel1)).EndInit();
			this.kryptonSplitContainer1.Panel1.ResumeLayout(false);
			this.kryptonSplitContainer1.Panel1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.kryptonSplitContainer1.Panel2)).EndInit();
			this.kryptonSplitContainer1.Panel2.ResumeLayout(false);
			this.kryptonSplitContainer1.Panel2.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.kryptonSplitContainer1)).EndInit();
			this.kryptonSplitContainer1.ResumeLayout(false);
			this.xtbConfigurationData.ResumeLayout(false);
			this.xtbService.ResumeLayout(false);
			this.xtbService.PerformLayout();
			this.gpControlSettings.ResumeLayout(false);
			this.gpControlSettings.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.cboOperationInference)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gridMap)).EndInit();
			this.xtbOperations.ResumeLayout(false);
			this.xtbOperations.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.gridOperationSpec)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gpWsdlInfo.Panel)).EndInit();
			this.gpWsdlInfo.Panel.ResumeLayout(false);
			this.gpWsdlInfo.Panel.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.gpWsdlInfo)).EndInit();
			this.gpWsdlInfo.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
    }
}
