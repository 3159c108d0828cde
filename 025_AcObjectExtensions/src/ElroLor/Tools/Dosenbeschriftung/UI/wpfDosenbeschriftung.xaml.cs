/*
 * Code-behind for a WPF user control that forwards each button click to the cDwgDBSData object
 * held in DataContext and decides which labeling and attribute-clearing buttons are enabled. The
 * data object arrives through the internal constructor, and each handler casts DataContext back to
 * cDwgDBSData instead of keeping its own field. Opening an XML file can swap in a new data object,
 * after which bindings and later handlers use that one. Selection handlers and input-change
 * handlers call ValidateButtons, the single place where button availability is derived from the
 * current settings.
 */
using System.Windows;
using System.Windows.Controls;
using ElroLor.Tools.Dosenbeschriftung.Logik;

namespace ElroLor.Tools.Dosenbeschriftung.UI
{
    /// <summary>
    /// Interaction logic for wpfDosenbeschriftung.xaml
    /// </summary>
    public partial class wpfDosenbeschriftung : UserControl
    {
        /// <summary>
        /// Only code in the same assembly can create the control, and it must supply the data
        /// object the bindings and handlers work on.
        /// </summary>
        internal wpfDosenbeschriftung(cDwgDBSData _cData)
        {
            InitializeComponent();
            // Assigned after InitializeComponent so the XAML bindings resolve against the supplied
            // object; every handler below reads it back from here.
            DataContext = _cData;
        }

        private void btn_SelDose_Click(object sender, RoutedEventArgs e)
        {
            (DataContext as cDwgDBSData).btn_SelectDose();
            // Rechecks button availability right after the selection, against whatever the
            // selection changed in the data object.
            ValidateButtons(null, null);
        }
        private void btn_SelRaumPolygon_Click(object sender, RoutedEventArgs e)
        {
            (DataContext as cDwgDBSData).btn_Select_CADObject("Raumpolgon");
            // The string argument tells btn_Select_CADObject which kind of drawing object is being
            // picked; the other selection handlers follow the same pattern.
            ValidateButtons(null, null);
        }
        private void btn_SelVerteilerPolygon_Click(object sender, RoutedEventArgs e)
        {
            (DataContext as cDwgDBSData).btn_Select_CADObject("VerteilerPolygon");
            ValidateButtons(null, null);
        }
        private void btn_SelVerteilerText_Click(object sender, RoutedEventArgs e)
        {
            (DataContext as cDwgDBSData).btn_Select_CADObject("VerteilerText");
            ValidateButtons(null, null);
        }
        private void btn_SelRaumnummr_Click(object sender, RoutedEventArgs e)
        {
            (DataContext as cDwgDBSData).btn_SelectRaumNummer();
            ValidateButtons(null, null);
        }
        /// <summary>
        /// Both save buttons share btn_SaveAsXml: false here, true for the Save As button.
        /// </summary>
        private void btn_SaveXML_Click(object sender, RoutedEventArgs e)
        {
            (DataContext as cDwgDBSData).btn_SaveAsXml(false);
        }
        private void btn_SaveAsXML_Click(object sender, RoutedEventArgs e)
        {
            (DataContext as cDwgDBSData).btn_SaveAsXml(true);
        }
        private void btn_OpenXML_Click(object sender, RoutedEventArgs e)
        {
            // A null result leaves the current data object bound; otherwise the loaded object
            // replaces it for bindings and every later handler.
            cDwgDBSData newcData = (DataContext as cDwgDBSData).btn_OpenAsXml();
            if (newcData != null)
            {
                DataContext = newcData;
            }
        }
        private void btn_Refresh_Click(object sender, RoutedEventArgs e)
        {
            (DataContext as cDwgDBSData).btn_Refresh();
        }
        /// <summary>
        /// The flag separates the plain button (false) from the All button (true); both share
        /// btn_SetDosenNummer.
        /// </summary>
        private void btn_SetDoseNummer_Click(object sender, RoutedEventArgs e)
        {
            (DataContext as cDwgDBSData).btn_SetDosenNummer(false);
        }
        private void btn_SetDoseNummerAll_Click(object sender, RoutedEventArgs e)
        {
            (DataContext as cDwgDBSData).btn_SetDosenNummer(true);
        }
        private void btn_SetDoseRaumNummer_Click(object sender, RoutedEventArgs e)
        {
            (DataContext as cDwgDBSData).btn_SetDosenRaumNummer();
        }
        private void btn_SetDoseVerteilerNummer_Click(object sender, RoutedEventArgs e)
        {
            (DataContext as cDwgDBSData).btn_SetDosenVerteilerNummer();
        }
        private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Runs on every keystroke, so button states follow the typed settings immediately.
            ValidateButtons(null, null);
        }
        private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ValidateButtons(null, null);
        }
        private void btn_AttDelete_Nummer1_Click(object sender, RoutedEventArgs e)
        {
            // The clicked button's XAML name is passed on, so btn_AttributLeeren receives that
            // name to tell which button triggered it.
            Button button = sender as Button;
            (DataContext as cDwgDBSData).btn_AttributLeeren(button.Name);
        }

        /// <summary>
        /// Sender and event args are unused, which is why the other handlers call it with nulls; it
        /// reads only the data object and sets IsEnabled on the eight action buttons.
        /// </summary>
        private void ValidateButtons(object sender, RoutedEventArgs e)
        {
            //Validierung ob die Daten vollständig sind um die Dosen beschriften zu können.
            bool Valid = true;

            cDwgDBSData cData = (DataContext as cDwgDBSData);


            #region Validierung der Nummer-Buttons
            { //Nummern-Buttons
                //Name des Dosen-Blockes muss definiert sein
                if (cData.Dose_BlockName == null || cData.Dose_BlockName == "")
                {
                    //VALIDIERUNG FEHLGESCHLAGEN
                    Valid = false;
                }

                // Without a block name all four labeling buttons are disabled and the method
                // returns, so the delete-button checks further down are skipped and those buttons
                // keep their previous state.
                if (Valid == false)
                {
                    btn_SetDoseNummer.IsEnabled = false;
                    btn_SetDoseNummerAll.IsEnabled = false;
                    btn_SetDoseRaumNummer.IsEnabled = false;
                    btn_SetDoseVerteilerNummer.IsEnabled = false;
                    return;
                }

                //Das XRef für die NummernErestellung muss definiert sein
                //RNR - Layer
                //RPL - Layer
                //Schrittweite
                //Dosennummer
                //Dosennummer-2 - wenn diese belegt sein soll.
                //Trennzeichen bei Präfix Nummer
                //Trennzeichen und Freitext bei Präfix Frei.
                if (cData.XRefName == null || cData.XRefName == "" ||
                    cData.RNR_Layer == null || cData.RNR_Layer == "" ||
                    cData.RPL_Layer == null || cData.RPL_Layer == "" ||
                    cData.Schrittweite <= 0 ||
                    cData.Dose_NrAttribut_1 == null || cData.Dose_NrAttribut_1 == "" ||
                    (cData.Dose_NrAttribut_2_Fill == true && (cData.Dose_NrAttribut_2 == null || cData.Dose_NrAttribut_2 == "")) ||
                    !(cData.Präfix_Ohne == true
                    || (cData.Präfix_Nummer == true && cData.Trennzeichen != null && cData.Trennzeichen != "")
                    || (cData.Präfix_Frei == true && cData.Trennzeichen != null && cData.Trennzeichen != "" && cData.Freitext != null && cData.Freitext != "")))
                {
                    //VALIDIEREUNG FEHLGESCHLAGEN
                    Valid = false;
                }

                // Valid is false here when any required setting is missing or Schrittweite is zero
                // or below. Example: Präfix_Frei with Trennzeichen "-" but an empty Freitext fails
                // the prefix clause, so both number buttons are disabled even with every layer and
                // attribute set.
                if (Valid == false)
                {
                    btn_SetDoseNummer.IsEnabled = false;
                    btn_SetDoseNummerAll.IsEnabled = false;
                }
                else
                {
                    btn_SetDoseNummer.IsEnabled = true;
                    btn_SetDoseNummerAll.IsEnabled = true;
                }
            } //Nummern-Button-Buttons

            #region Validierung des Raum-Buttons
            { //Raum_Nummer-Buttons
                // The room-number button is judged on its own, independently of Valid: it needs
                // the XRef, both room layers and the room attribute, but not Schrittweite or a
                // prefix choice.
                if (cData.XRefName == null || cData.XRefName == "" ||
                cData.RNR_Layer == null || cData.RNR_Layer == "" ||
                cData.RPL_Layer == null || cData.RPL_Layer == "" ||
                    cData.Dose_RnrAttribut == null || cData.Dose_RnrAttribut == "")
                {
                    //VALIDIERUNG FEHLGESCHLAGEN
                    btn_SetDoseRaumNummer.IsEnabled = false;
                }
                else
                {
                    btn_SetDoseRaumNummer.IsEnabled = true;
                }

                // The distributor-number button needs neither the XRef nor the room layers, only
                // the two distributor layers and its attribute.
                if (cData.VTPL_Layer == null || cData.VTPL_Layer == "" ||
                    cData.VTText_Layer == null || cData.VTText_Layer == "" ||
                    cData.Dose_VTnrAttribut == null || cData.Dose_VTnrAttribut == "")
                {
                    //VALIDIERUNG FEHLGESCHLAGEN
                    btn_SetDoseVerteilerNummer.IsEnabled = false;
                }
                else
                {
                    btn_SetDoseVerteilerNummer.IsEnabled = true;
                }
            } //Raum_Nummer-Buttons
            #endregion

            #endregion

            #region Validierung der Lösche-Buttons
            { //Lösche Buttons
                //Name des Dosen-Blockes muss definiert sein
                if (cData.Dose_BlockName != null && cData.Dose_BlockName != "")
                {
                    // Once a block name exists, each delete button needs only the attribute it
                    // clears.
                    if (cData.Dose_NrAttribut_1 != null && cData.Dose_NrAttribut_1 != "")
                    {
                        btn_AttDelete_Nummer1.IsEnabled = true;
                    }
                    else
                    {
                        btn_AttDelete_Nummer1.IsEnabled = false;
                    }

                    // The second number attribute also counts only when Dose_NrAttribut_2_Fill is
                    // true, the same condition the number buttons use.
                    if (cData.Dose_NrAttribut_2_Fill == true && cData.Dose_NrAttribut_2 != null && cData.Dose_NrAttribut_2 != "")
                    {
                        btn_AttDelete_Nummer2.IsEnabled = true;
                    }
                    else
                    {
                        btn_AttDelete_Nummer2.IsEnabled = false;
                    }

                    if (cData.Dose_RnrAttribut != null && cData.Dose_RnrAttribut != "")
                    {
                        btn_AttDelete_NummerRaum.IsEnabled = true;
                    }
                    else
                    {
                        btn_AttDelete_NummerRaum.IsEnabled = false;
                    }

                    if (cData.Dose_VTnrAttribut != null && cData.Dose_VTnrAttribut != "")
                    {
                        btn_AttDelete_NummerVerteiler.IsEnabled = true;
                    }
                    else
                    {
                        btn_AttDelete_NummerVerteiler.IsEnabled = false;
                    }
                }
                else
                {
                    // With no block name, none of the four attributes can be cleared.
                    btn_AttDelete_Nummer1.IsEnabled = false;
                    btn_AttDelete_Nummer2.IsEnabled = false;
                    btn_AttDelete_NummerRaum.IsEnabled = false;
                    btn_AttDelete_NummerVerteiler.IsEnabled = false;
                }
            } //Lösche Buttons
            #endregion
        }
    }
}
