/*
 * Lists unloads through a collection view whose filter keeps only those of the vessel in VesselID,
 * which another page sets; a VesselID of 0 shows all of them.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using LanviTia.SolviNia.Business.Model;
using LanviTia.SolviNia.UI.UserControls;
using LanviTia.Generic.Infastructure.CustomClasses;

namespace LanviTia.SolviNia.UI.Forms.Wizards.ReloadUpdate
{
    /// <summary>
    /// Interaction logic for RUPage2.xaml
    /// </summary>
    public partial class RUPage2 : Page
    {
        public int VesselID = 0;

        public RUPage2()
        {
            InitializeComponent();
        }
        private void ObjectDataProvider_DataChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Any item that is not an Unload passes; with VesselID 7, an unload of vessel 7 is shown
        /// and one of vessel 3 is hidden. The filter runs when the view refreshes, not when
        /// VesselID changes.
        /// </summary>
        private void UnloadCollectionViewSource_Filter(object sender, FilterEventArgs e)
        {
            if (VesselID != 0)
            {
                Unload unload = e.Item as Unload;
                if (null != unload)
                {
                    if (unload.VesselID == VesselID)
                    {
                        e.Accepted = true;
                    }
                    else
                    {
                        e.Accepted = false;
                    }
                }
                else
                {
                    e.Accepted = true;
                }
            }
            else
            {
                e.Accepted = true;
            }
        }
    }
}
