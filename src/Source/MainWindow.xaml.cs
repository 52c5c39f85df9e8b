/*
 * Loads hexapod definitions from a config file (falling back to data embedded in the executable),
 * shows them in a selector and property grid, and writes them back through save, save-as, export,
 * import and per-hexapod save. HexList holds the full HexapodData objects while Hexa.HexapodList
 * holds their names in the same order, and HexapodConfigurationData is the in-memory copy of the
 * file. ReadConfig is the single parser: it turns config sections into HexapodData and, in its
 * merge modes, writes merged sections back into the target configuration. Selection changes in the
 * combo box look the chosen name up in HexList and make that object the window's data context. The
 * file path and viewport gradient colours persist through the application settings.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Media3D;
using HexGenHexapodSizer.Properties;
using Microsoft.Win32;
using System.IO;
using System.Reflection;
using HelixToolkit.Wpf;
using System.Windows.Threading;
using System.Text;

namespace HexGenHexapodSizer
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow 
    {

        /// <summary>
        /// Kept parallel to Hexa.HexapodList: every add, replace and remove touches both lists at
        /// matching positions, so a combo-box index is also a HexList index (NewHexapodClick relies
        /// on this).
        /// </summary>
        List<HexapodData> HexList = new List<HexapodData>();
        /// <summary>
        /// Sections are keyed by hexapod name; this copy is only written to disk by the save,
        /// new-hexapod and per-hexapod save handlers.
        /// </summary>
        SharpConfig.Configuration HexapodConfigurationData = new SharpConfig.Configuration();
        /// <summary>
        /// Holds the viewport gradient colours shown and edited in the options dialog.
        /// </summary>
        RenderColors CfgDisplay = new RenderColors();

        public MainWindow()
        {
            InitializeComponent();
            LoadConfigFromFile();
            // Null arguments are passed because ResetViewClick never reads its sender or event
            // args.
            ResetViewClick(null,null);
					Version ver = Assembly.GetExecutingAssembly().GetName().Version;
					// Build numbers are zero-padded by the format, so version 1.2.3 shows as
					// "1.02.003".
					Title = String.Format("HexGen Hexapod Sizer ({0:0}.{1:00}.{2:000}) - Garvaren, Inc.", ver.Major, ver.Minor, ver.Build, ver.Revision);
        }


        void FileExitClick(object sender, RoutedEventArgs e)
        {
            Application.Current.Shutdown();
        }

        private void LoadConfigFromFile()
        {
            // Load from the configuration file in the settings.  If not there, load the default data from the executable.
            byte[] HexCFGdata = HexGenHexapodSizer.Properties.Resources.HexCFG;
            // Decoded once with the system default code page; the same text serves as the fallback
            // below and as the merge source for the second ReadConfig pass.
            String HexCFG = Encoding.Default.GetString(HexCFGdata);

            try
            {
                // Any failure here, such as a missing or unreadable file at the remembered path,
                // falls through to the embedded data.
                HexapodConfigurationData = SharpConfig.Configuration.LoadFromFile(Settings.Default.HexFileSetting);
            }
            catch
            {
                HexapodConfigurationData = SharpConfig.Configuration.LoadFromString(HexCFG);
            }

            // Mode 0 clears both lists and rebuilds them from the loaded file.
            ReadConfig(HexapodConfigurationData,0,null);

            SharpConfig.Configuration HexapodResourceConfig = SharpConfig.Configuration.LoadFromString(HexCFG);

            // Mode 2 merges the embedded hexapods into the loaded data: names absent from the file
            // are added, read-only duplicates are replaced without asking, and writable duplicates
            // prompt the user; merged sections are also written into HexapodConfigurationData.
            ReadConfig(HexapodConfigurationData,2,HexapodResourceConfig);

            // Hexa.SelectedHex is dereferenced here and below, so the ReadConfig passes must leave
            // it set.
            DataContext = Hexa.SelectedHex;

            if (Hexa.SelectedHex.GetReadOnly() == true)
            {
                DeleteHexapod.IsEnabled=false;
            }
            else
            {
                DeleteHexapod.IsEnabled=true;
            }

            HexapodModel.DataContext = Hexa.HexapodList;
            // Selecting an index raises SelectionChanged when the index changes, which swaps in
            // the matching HexapodData and resets the camera.
            HexapodModel.SelectedIndex = 0;

            // An angle of 90 degrees gives a vertical gradient, with the first colour at the top
            // and the second at the bottom.
            this.Viewprt.Background = new LinearGradientBrush(Settings.Default.TopColor,Settings.Default.BottomColor,90);
            CfgDisplay.BottomFadeColor = Settings.Default.BottomColor;
            CfgDisplay.TopFadeColor = Settings.Default.TopColor;
            // Lets the hexapod ask for a property-grid rebuild when it changes its own parameters.
            Hexa.SelectedHex.InternalParameterChange+=ForceUpdate;


        }

 

        /// <summary>
        /// Writes the configuration data to a file chosen by the user and remembers that file in the settings.
        /// </summary>
        void FileSaveClick(object sender, RoutedEventArgs e)
        {
            SaveFileDialog fileDialog = new SaveFileDialog();

            fileDialog.FileName = Settings.Default.HexFileSetting;//Default file name
            fileDialog.Filter = "NexHex config file|*.dat|All Files | *.*";//Filter files by extension
            // No overwrite prompt because the usual target is the file already in use.
            fileDialog.OverwritePrompt = false;

            Boolean? result = fileDialog.ShowDialog();

            if (result == true)
            {
                // The configuration is rebuilt from HexList before writing, so edits made since
                // loading are included and any section without a matching HexList entry is
                // dropped.
                UpdateHexapodConfigurationData();
                string sFilePath = fileDialog.FileName;
                try
                {
                    HexapodConfigurationData.SaveToFile(sFilePath);
                    // The path is remembered only after the write succeeds; a failed save leaves
                    // the previous setting untouched.
                    Settings.Default.HexFileSetting = fileDialog.FileName;
                    Settings.Default.Save();
                }
                catch
                {
                    MessageBox.Show("Cannot save configuration file " + sFilePath,"File Save Failed",MessageBoxButton.OK);
                }

            }
        }


        /// <summary>
        /// Loads the configuration data from a file chosen by the user and remembers that file in the settings.
        /// </summary>
        void FileOpenClick(object sender, RoutedEventArgs e)
        {
            OpenFileDialog fileDialog = new OpenFileDialog();

            fileDialog.FileName = ""; //Default file name
            fileDialog.Filter = "NexHex config file|*.dat|All Files | *.*"; //Filter files by extension

            Boolean? result = fileDialog.ShowDialog();

            string sFilePath;

            if (result == true)
            {
                sFilePath = fileDialog.FileName;

                try
                {
                    HexapodConfigurationData = SharpConfig.Configuration.LoadFromFile(fileDialog.FileName);

                    // The loaded file fully replaces the current lists; no embedded-data merge is
                    // done here, unlike at startup.
                    ReadConfig(HexapodConfigurationData,0,null);

                    // Clearing and re-setting ItemsSource forces the combo box to re-read the name
                    // list; selecting index 0 then picks the first hexapod.
                    HexapodModel.ClearValue(ItemsControl.ItemsSourceProperty);
                    HexapodModel.SetValue(ItemsControl.ItemsSourceProperty, Hexa.HexapodList);
                    HexapodModel.SelectedIndex = 0;

                    Settings.Default.HexFileSetting = fileDialog.FileName;
                    Settings.Default.Save();
                }
						catch
						{
							MessageBox.Show("Invalid Data in Hex Configuration File. File not loaded", "Invalid File format", MessageBoxButton.OK);
						}
            }
        }







        /// <summary>
        /// Writes the configuration data to a new file chosen by the user and remembers that file in the settings.
        /// </summary>
        void FileSaveAsClick(object sender, RoutedEventArgs e)
        {
            SaveFileDialog fileDialog = new SaveFileDialog();

            fileDialog.FileName = HexGenHexapodSizer.Properties.Settings.Default.HexFileSetting; //Default file name
            fileDialog.Filter = "NexHex config file|*.dat|All Files | *.*"; //Filter files by extension
            // Unlike plain Save, the user is warned before an existing file is overwritten.
            fileDialog.OverwritePrompt = true;

            Boolean? result = fileDialog.ShowDialog();

            string sFilePath;

            if (result == true)
            {

                sFilePath = fileDialog.FileName;
                UpdateHexapodConfigurationData();
                try
                {
                    HexapodConfigurationData.SaveToFile(sFilePath);
                    Settings.Default.HexFileSetting = fileDialog.FileName;
                    Settings.Default.Save();
                }
                catch
                {
                    MessageBox.Show("Cannot save configuration file " + sFilePath,"File Save Failed",MessageBoxButton.OK);
                }

            }
        }


        /// <summary>
        /// Builds a fresh configuration with one section per hexapod in HexList order and replaces
        /// the current one, so sections with no HexList entry disappear.
        /// </summary>
        private void UpdateHexapodConfigurationData()
        {
            SharpConfig.Configuration tempCfg = new SharpConfig.Configuration();

            foreach (HexapodData h in HexList)
            {

                // FromObject writes the object's public members as settings under a section named
                // after the hexapod.
                SharpConfig.Section s = SharpConfig.Section.FromObject<HexapodData>(h.GetHexapodName(), h);
                // The ReadOnly flag is appended as its own setting so ReadConfig can restore it on
                // the next load.
                SharpConfig.Setting newset = new SharpConfig.Setting("ReadOnly");
                    newset.BoolValue = h.GetReadOnly();
                    s.Add(newset);
                tempCfg.Add(s);
            }

            HexapodConfigurationData = tempCfg;
        }

        /// <summary>
        /// Clearing the SelectedObject property before reassigning it makes the grid rebuild even
        /// when the same object is selected again.
        /// </summary>
        private void ForceUpdate(Object sender, EventArgs e)
        {
            PropGrid.ClearValue(PropertyTools.Wpf.PropertyGrid.SelectedObjectProperty);
            PropGrid.SelectedObject = Hexa.SelectedHex;
        }

        /// <summary>
        /// importmode 0 reads cfgin into empty lists; 1 (file import) and 2 (startup merge) read
        /// importCFG into the existing lists and write each accepted hexapod back into cfgin.
        /// Duplicate names are resolved against HexList by name.
        /// </summary>
        private void ReadConfig(SharpConfig.Configuration cfgin, int importmode, SharpConfig.Configuration importCFG)
        {
            double temp=0.0;
            Boolean newHexAdded = false;

            if (importmode == 0)
            {
                Hexa.HexapodList.Clear();
                HexList.Clear();
            }

            SharpConfig.Configuration sourceConfig;

            // In the merge modes the sections come from importCFG, while cfgin is only the target
            // for accepted hexapods.
            if (importmode != 0)
                sourceConfig = importCFG;
            else
                sourceConfig = cfgin;


            foreach (SharpConfig.Section section in sourceConfig)
            {
                HexapodData tempHex = new HexapodData();


                // Assumed new until a name match in HexList is found below.
                newHexAdded=true;
                tempHex.SetHexapodName(section.Name);



                foreach (SharpConfig.Setting set in section)
                {
                    {
							if (set.IsArray == false)
							{
								// Settings whose text does not parse as a number go to the else
								// branch, except CarriageToToolOffset, whose value is a list of
								// three numbers and is let through; temp is 0 after a failed
								// parse.
								if (double.TryParse(set.StringValue, out temp) || set.Name == "CarriageToToolOffset")
								{
										switch (set.Name)
										{
											case "BasePivotHeight":                      
														tempHex.BasePivotHeight=temp;
														break;
                                    
											case "BaseToPlatformPivotOffset":
														tempHex.BaseToPlatformPivotOffset=temp;
														break;
                                    
											case "BasePivotRadius":                            
														tempHex.BasePivotRadius=temp;
														break;
                                    
											case "BasePivotAngleSeparation":                    
														tempHex.BasePivotAngleSeparation=temp;
														break;

											case "PlatformPivotAngleSeparation":                
														tempHex.PlatformPivotAngleSeparation=temp;
														break;
                                    
											case "PlatformPivotRadius":
														tempHex.PlatformPivotRadius=temp;
														break;
                                    
											case "PlatformPivotToMountingSurface":
														tempHex.PlatformPivotToMountingSurface=temp;
														break;

											case "StrutTravel":                             
														tempHex.StrutTravel=temp;
														break;

											case "StrutDiameter":                                
														tempHex.StrutDiameter=temp;
														break;

											case "CarriageToToolOffset":
													// The list separator avoids clashing with the
													// decimal separator: with '.' decimals "1.5,0,25"
													// splits on ','; with ',' decimals "1,5;0;25" splits
													// on ';'.
													string[] rawoffset = set.StringValue.Split(System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator == "," ? ';' : ',');

                                    try
                                    {
                                        // Fewer than three parts or any part that fails to convert
                                        // is caught, and the offset falls back to (0,0,0).
                                        Vector3D offset = new Vector3D(Convert.ToDouble(rawoffset[0]), Convert.ToDouble(rawoffset[1]), Convert.ToDouble(rawoffset[2]));
                                        tempHex.CarriageToToolOffset=offset;
                                    }
                                    catch
                                    {
                                        Vector3D offset = new Vector3D(0, 0, 0);
                                        tempHex.CarriageToToolOffset=offset;
                                    }

                                    break;
                                                               
                                }
                            }
                            else
                            {
                                if (set.Name=="ReadOnly")
                                {
                                    // Only the exact text "True" marks a hexapod read-only; any
                                    // other value makes it writable.
                                    if (set.StringValue == "True")
                                    {
                                        tempHex.SetReadOnly(true);
                                    }
                                    else
                                    {
                                        tempHex.SetReadOnly(false);
                                    }
                                }
                            }
							}

						}
					
                }
                if (importmode != 0)
                {
                    for (int i = 0; i < HexList.Count; i++)
                    {
                        if (HexList[i].GetHexapodName() == tempHex.GetHexapodName())
                        {
                            if (HexList[i].GetReadOnly() == false)
                            {
                                // Answering No leaves the existing entry in place.
                                MessageBoxResult m = MessageBox.Show("A hexapod with the name " + HexList[i].GetHexapodName() + " already exists in the current configuration file.  Click on Yes to overwrite or No to not import this Hexapod","Duplicate Hexapod Name",MessageBoxButton.YesNo);
                                if (m == MessageBoxResult.Yes)
                                {
                                    HexList[i] = tempHex;
                                }
                            }
                            else
                            {
                                // File import refuses to overwrite a read-only hexapod, while the
                                // startup merge (mode 2) replaces it silently.
                                if (importmode==1)
                                    MessageBox.Show("A read-only hexapod with the name " + HexList[i].GetHexapodName() + " already exists in the current configuration file.  Cannot import selected Hexapod","Duplicate Hexapod Name",MessageBoxButton.OK);
                                else
                                    HexList[i] = tempHex;
                            }                            
							// A name match never adds a new list entry, whether or not the
							// existing one was replaced.
							newHexAdded = false;
                            break;
                        }
                    }
                    // Contains catches an entry that was placed into HexList by one of the
                    // replacements above, so replacements are written to cfgin as well as
                    // brand-new hexapods.
                    if (newHexAdded == true || HexList.Contains(tempHex))
                    {
                        // Removing any section with the same name first keeps a single section per
                        // hexapod in cfgin.
                        cfgin.Remove(tempHex.GetHexapodName());
                        SharpConfig.Section newsection = SharpConfig.Section.FromObject<HexapodData>(tempHex.GetHexapodName(), tempHex);
                        SharpConfig.Setting newset = new SharpConfig.Setting("ReadOnly");
                            newset.BoolValue = tempHex.GetReadOnly();
                            newsection.Add(newset);
                        cfgin.Add(newsection);
                    }                    

                }
                if (newHexAdded == true)
                {

                    // Both lists grow together to keep names and objects at matching positions.
                    Hexa.HexapodList.Add(tempHex.GetHexapodName());
                    HexList.Add(tempHex);
                }
               }            
        }

        void HexapodModel_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

            if (HexapodModel.SelectedItem!=null)
            {
                // The item's text is the hexapod name, and the first HexList entry with that name
                // is used.
                string selectedName = HexapodModel.SelectedItem.ToString();
                foreach (HexapodData hex in HexList)
                {
                  if (hex.GetHexapodName() == selectedName)
                  {
                    Hexa.SelectedHex = hex;
                    DataContext = Hexa.SelectedHex;
                    if (hex.GetReadOnly() == false)
                    {
                        DeleteHexapod.IsEnabled = true;
                    }
                    else
                    {
                        DeleteHexapod.IsEnabled = false;
                    }
                    
                    // The camera is refitted for the newly selected hexapod.
                    ResetViewClick(null,null);
                    break;
                    }
                }
            }            
        }

        void DeleteHexapodClick(object sender, RoutedEventArgs e)
        {
            int tempIndex=0;

            // Removed only from the in-memory configuration; the file keeps it until a later save
            // writes the configuration out.
            HexapodConfigurationData.Remove(Hexa.SelectedHex.GetHexapodName());

            HexList.Remove(Hexa.SelectedHex);
            Hexa.HexapodList.Remove(Hexa.SelectedHex.GetHexapodName());
            // Selection moves to the previous entry, so deleting index 3 selects 2, and deleting
            // index 0 selects the new first entry at 0.
            tempIndex = HexapodModel.SelectedIndex;
            if (tempIndex >= 1)
                tempIndex--;
            HexapodModel.ClearValue(ItemsControl.ItemsSourceProperty);
            HexapodModel.SetValue(ItemsControl.ItemsSourceProperty, Hexa.HexapodList);
            HexapodModel.SelectedIndex = tempIndex;

        }

        void NewHexapodClick(object sender, RoutedEventArgs e)
        {
            // The third argument is the name shown in the dialog before the user edits it.
            InDLG dlg = new InDLG("Hexapod New", "Enter name of new Hexapod Configuration:", "NewHex");

            Boolean? result = dlg.ShowDialog();

            // Process the name dialog results

            if (result == true)
            {
                string HexName = dlg.Answer;

                // Query the list of current hexapod names to see if it doesn't already exist, if it doesn't create a new section and store it

                int existingIndex = HexList.FindIndex(x => x.GetHexapodName() == HexName);


                // Only a name not already in HexList is accepted, which keeps names unique for
                // lookups by name.
                if (existingIndex < 0)
                {
                    // All new parameters are populated with what is in the current parameters, then writen

                    HexapodData newelement = Hexa.SelectedHex.Copy();
                    // A new hexapod starts from the selected hexapod's parameters but is always
                    // writable, even when copied from a read-only one.
                    newelement.SetReadOnly(false);
                    newelement.SetHexapodName(HexName);

                    // This section carries no separate ReadOnly setting, unlike the sections built
                    // elsewhere in this class.
                    SharpConfig.Section newsection = SharpConfig.Section.FromObject<HexapodData>(dlg.Answer, newelement);
                    HexapodConfigurationData.Add(newsection);

                    try
                    {
                        // The whole configuration is written to the remembered file at once; the
                        // lists gain the new name only after that write succeeds.
                        HexapodConfigurationData.SaveToFile(Settings.Default.HexFileSetting);
                        Hexa.HexapodList.Add(newelement.GetHexapodName());
                        HexList.Add(newelement);

                        // The new entry was appended, so its index is the last one.
                        int tempIndex=HexList.Count-1;
                        HexapodModel.ClearValue(ItemsControl.ItemsSourceProperty);
                        HexapodModel.SetValue(ItemsControl.ItemsSourceProperty, Hexa.HexapodList);

                        HexapodModel.SelectedIndex = tempIndex;                    
                    }
                    catch
                    {
                        MessageBox.Show("Cannot save hexapod " + dlg.Answer + " to configuration file " + Settings.Default.HexFileSetting + ".","Hexapod Save-As Failed",MessageBoxButton.OK);
                    }
                }
                else
                {
                    MessageBox.Show("A hexapod with the name '" + dlg.Answer + "' already exists.","New Hexapod request failed ",MessageBoxButton.OK);
                }
            }
        }


        void ResetViewClick(object sender, RoutedEventArgs e)
        {
            // ZoomExtents sets the camera width to fit the scene, and the direction and position
            // below are then scaled by that width.
            Viewprt.ZoomExtents();

            // The viewport camera must be orthographic; any other camera type makes this cast
            // throw.
            OrthographicCamera cam = (OrthographicCamera)Viewprt.Camera;
            // Each component is scaled by Width/740: at width 370 the factor is 0.5, giving
            // position (-325,-325,325) and look direction (325,325,-235), a view from the -X,-Y
            // side looking down with Z up.
            cam.LookDirection = new Vector3D(650 * cam.Width/740, 650 * cam.Width / 740, -470 * cam.Width / 740);
            cam.Position = new Point3D((-650) * cam.Width / 740, (-650) * cam.Width / 740, 650 * cam.Width / 740);
            cam.UpDirection = new Vector3D(0, 0, 1);
        }

        void SaveHexapodClick(object sender, RoutedEventArgs e)
        {


            // Only the selected hexapod is serialised; other hexapods in HexList are written as
            // they last stood in the configuration.
            SharpConfig.Section tempHex = SharpConfig.Section.FromObject<HexapodData>(Hexa.SelectedHex.GetHexapodName(), Hexa.SelectedHex);
            SharpConfig.Setting newset = new SharpConfig.Setting("ReadOnly");
                newset.BoolValue = Hexa.SelectedHex.GetReadOnly();
                tempHex.Add(newset);

            foreach (SharpConfig.Section section in HexapodConfigurationData)
            {
                if (section.Name == Hexa.SelectedHex.GetHexapodName())
                {
                    // Breaking right after Remove stops the foreach from continuing over a
                    // collection that has just changed.
                    HexapodConfigurationData.Remove(section);
                    break;
                }
            }
            // The replacement section is added after any old one is removed, so the file ends up
            // with exactly one section under this name.
            HexapodConfigurationData.Add(tempHex);

            try
            {
                // Saves to the remembered file without a dialog.
                HexapodConfigurationData.SaveToFile(Settings.Default.HexFileSetting);
            }
            catch
            {
                MessageBox.Show("Cannot save hexapod " + Hexa.SelectedHex.GetHexapodName() + " to configuration file " + Settings.Default.HexFileSetting + ".","Hexapod Save Failed",MessageBoxButton.OK);
            }
        }

        void FileImportClick(object sender, RoutedEventArgs e)
        {

            OpenFileDialog fileDialog = new OpenFileDialog();

            fileDialog.FileName = Settings.Default.HexFileSetting; // Default file name
            fileDialog.Filter = "NexHex config file|*.dat|All Files | *.*"; // Filter files by extension

            Boolean? result = fileDialog.ShowDialog();

            string sFilePath;

            if (result == true)
            {

                sFilePath = fileDialog.FileName;

                try
                {
                    // The imported file is parsed separately, so a load failure leaves the current
                    // lists and configuration unchanged.
                    SharpConfig.Configuration importCFG = SharpConfig.Configuration.LoadFromFile(fileDialog.FileName);

                    // Accepted hexapods are merged into HexapodConfigurationData in memory only;
                    // the remembered file path is not changed.
                    ReadConfig(HexapodConfigurationData,1,importCFG);

                    HexapodModel.ClearValue(ItemsControl.ItemsSourceProperty);
                    HexapodModel.SetValue(ItemsControl.ItemsSourceProperty, Hexa.HexapodList);
                    HexapodModel.SelectedIndex = 0;
                }
                catch
                {
                    MessageBox.Show("Invalid Data in Hex Configuration File. File not loaded", "Invalid File format", MessageBoxButton.OK);
                }
            }
        }

        void ExportHexapodClick(object sender, RoutedEventArgs e)
        {
            SaveFileDialog fileDialog = new SaveFileDialog();

            // The default file name is the hexapod name with a .dat extension.
            fileDialog.FileName = Hexa.SelectedHex.GetHexapodName() + ".dat"; // Default file name
            fileDialog.Filter = "NexHex config file|*.dat|All Files | *.*"; // Filter files by extension
            fileDialog.OverwritePrompt = true;

            Boolean? result = fileDialog.ShowDialog();

            if (result == true)
            {
                // A one-section configuration holding just the selected hexapod and its ReadOnly
                // flag.
                SharpConfig.Configuration tempCFG = new SharpConfig.Configuration();
                SharpConfig.Section tempHex = SharpConfig.Section.FromObject<HexapodData>(Hexa.SelectedHex.GetHexapodName(), Hexa.SelectedHex);
                SharpConfig.Setting newset = new SharpConfig.Setting("ReadOnly");
                    newset.BoolValue = Hexa.SelectedHex.GetReadOnly();
                    tempHex.Add(newset);

                tempCFG.Add(tempHex);
                string sFilePath = fileDialog.FileName;
                try
                {
                    tempCFG.SaveToFile(sFilePath);
                }
                catch
                {
                    MessageBox.Show("Cannot export hexapod " + Hexa.SelectedHex.GetHexapodName() + " to file " + sFilePath + ".","Hexapod Export Failed",MessageBoxButton.OK);
                }
            }
        }

        void MenuItem_Click(object sender, RoutedEventArgs e)
        {
            
        }

        void SetOptionsClick(object sender, RoutedEventArgs e)
        {
            PropertyTools.Wpf.PropertyDialog dlg = new PropertyTools.Wpf.PropertyDialog{DataContext = CfgDisplay};
            // The colours are applied and saved after the dialog closes, whatever result it
            // returns.
            dlg.ShowDialog();
            this.Viewprt.Background = new LinearGradientBrush(CfgDisplay.TopFadeColor,CfgDisplay.BottomFadeColor,90);
            Settings.Default.BottomColor = CfgDisplay.BottomFadeColor;
            Settings.Default.TopColor = CfgDisplay.TopFadeColor;
            Settings.Default.Save();
        }
    }
}
