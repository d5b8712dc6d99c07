namespace PrilaDex.Manufacturing.UI {
    partial class frmReceipt {
        private void InitializeComponentPart3() {
             this.layoutControlItem9.TextSize = new System.Drawing.Size(138, 13);
            //      
            // simpleSeparator6
            //      
            this.simpleSeparator6.AllowHotTrack = false;
            this.simpleSeparator6.CustomizationFormText = "simpleSeparator6";
            this.simpleSeparator6.Location = new System.Drawing.Point(543, 0);
            this.simpleSeparator6.Name = "simpleSeparator6";
            this.simpleSeparator6.Size = new System.Drawing.Size(1, 120);
 
            //      
            // layoutControlItem22
            //      
             this.layoutControlItem22.Control = this.txtRevision;
             this.layoutControlItem22.CustomizationFormText = "Wersja/status";
             this.layoutControlItem22.Location = new System.Drawing.Point(544, 96);
             this.layoutControlItem22.Name = "layoutControlItem22";
             this.layoutControlItem22.Size = new System.Drawing.Size(305, 24);
             this.layoutControlItem22.Text = "Wersja/status";
             this.layoutControlItem22.TextSize = new System.Drawing.Size(138, 13);
            //      
            // layoutControlItem20
            //      
             this.layoutControlItem20.Control = this.cmdReceiptStatus;
             this.layoutControlItem20.CustomizationFormText = "layoutControlItem20";
             this.layoutControlItem20.Location = new System.Drawing.Point(849, 96);
             this.layoutControlItem20.Name = "layoutControlItem20";
             this.layoutControlItem20.Size = new System.Drawing.Size(189, 24);
             this.layoutControlItem20.TextSize = new System.Drawing.Size(0, 0);
             this.layoutControlItem20.TextVisible = false;
            //      
            // layoutControlItem6
            //      
             this.layoutControlItem6.Control = this.cmbPriceCalculateType;
             this.layoutControlItem6.CustomizationFormText = "Kalkulacja w/g";
             this.layoutControlItem6.Location = new System.Drawing.Point(544, 48);
             this.layoutControlItem6.Name = "layoutControlItem6";
             this.layoutControlItem6.Size = new System.Drawing.Size(494, 24);
             this.layoutControlItem6.Text = "Kalkulacja w/g";
             this.layoutControlItem6.TextSize = new System.Drawing.Size(138, 13);
            //      
            // tbGroupPositions
            //      
             this.tbGroupPositions.CustomizationFormText = "tbGroupPositions";
             this.tbGroupPositions.Location = new System.Drawing.Point(0, 120);
             this.tbGroupPositions.Name = "tbGroupPositions";
             this.tbGroupPositions.SelectedTabPage = this.tbParameters;
             this.tbGroupPositions.Size = new System.Drawing.Size(1038, 467);
             this.tbGroupPositions.TabPages.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
             this.tbParameters,
             this.tbOperations,
             this.tbMaterials,
             this.tbTrash,
             this.tbCosts,
             this.layoutControlGroup7,
             this.tbAttachments});
            //      
            // tbParameters
            //      
             this.tbParameters.CustomizationFormText = "Dane";
             this.tbParameters.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
             this.layoutControlGroupParams,
             this.layoutControlGroupPicture,
             this.AdditionalFieldsGroup});
             this.tbParameters.Location = new System.Drawing.Point(0, 0);
             this.tbParameters.Name = "tbParameters";
             this.tbParameters.OptionsItemText.TextToControlDistance = 2;
             this.tbParameters.Size = new System.Drawing.Size(1014, 420);
             this.tbParameters.Text = "Parametry";
            //      
            // layoutControlGroupParams
            //      
             this.layoutControlGroupParams.CustomizationFormText = "Parametry";
             this.layoutControlGroupParams.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
             this.layoutControlItem15,
             this.layoutControlItem14,
             this.layoutControlItem19,
             this.layoutControlItem16,
             this.layoutControlItem17,
             this.layoutControlItemWorkUoM,
             this.layoutControlItemParentReceiptDelay,
             this.layoutControlItemParentReceiptDelayType,
             this.layoutControlItem25,
             this.layoutControlItem24,
             this.layoutControlItem10,
             this.layoutControlItem11,
             this.layoutControlItem12,
             this.layoutControlItem13,
             this.emptySpaceItem1,
             this.simpleSeparator4,
             this.simpleSeparator1,
             this.simpleSeparator2,
             this.simpleSeparator3,
             this.layoutControlItemUoMDefault,
             this.layoutControlItemUoMSelectedDef,
             this.layoutControlItemUoMAdd1,
             this.layoutControlItemUoMAdd1Converter,
             this.layoutControlItemUoMSelectedAdd1,
             this.layoutControlItemUoMAdd2,
             this.layoutControlItemUoMAdd2Converter,
             this.layoutControlItemUoMSelectedAdd2,
             this.layoutControlItemUoMRegister,
             this.labelItemUoMRegistert1,
             this.labelItemUoMRegistert2,
             this.emptySpaceItem2});
             this.layoutControlGroupParams.Location = new System.Drawing.Point(0, 0);
             this.layoutControlGroupParams.Name = "layoutControlGroupParams";
             this.layoutControlGroupParams.Size = new System.Drawing.Size(457, 420);
             this.layoutControlGroupParams.Text = "Dane ogólne";
            //      
            // layoutControlItem15
            //      
             this.layoutControlItem15.Control = this.cmbReceiptGroup;
             this.layoutControlItem15.CustomizationFormText = "Grupa";
             this.layoutControlItem15.Location = new System.Drawing.Point(0, 0);
             this.layoutControlItem15.MaxSize = new System.Drawing.Size(433, 24);
             this.layoutControlItem15.MinSize = new System.Drawing.Size(433, 24);
             this.layoutControlItem15.Name = "layoutControlItem15";
             this.layoutControlItem15.Size = new System.Drawing.Size(433, 24);
             this.layoutControlItem15.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
             this.layoutControlItem15.Text = "Grupa";
             this.layoutControlItem15.TextSize = new System.Drawing.Size(138, 13);
            //      
            // layoutControlItem14
            //      
             this.layoutControlItem14.Control = this.cmbDepartmentID;
             this.layoutControlItem14.CustomizationFormText = "Wydział";
             this.layoutControlItem14.Location = new System.Drawing.Point(0, 24);
             this.layoutControlItem14.Name = "layoutControlItem14";
             this.layoutControlItem14.Size = new System.Drawing.Size(433, 24);
             this.layoutControlItem14.Text = "Wydział";
             this.layoutControlItem14.TextSize = new System.Drawing.Size(138, 13);
            //      
            // layoutControlItem19
            //      
             this.layoutControlItem19.Control = this.cmbQTYPrecision;
             this.layoutControlItem19.CustomizationFormText = "Precyzja JM";
             this.layoutControlItem19.Location = new System.Drawing.Point(0, 49);
             this.layoutControlItem19.Name = "layoutControlItem19";
             this.layoutControlItem19.Size = new System.Drawing.Size(433, 24);
             this.layoutControlItem19.Text = "Precyzja JM";
             this.layoutControlItem19.TextSize = new System.Drawing.Size(138, 13);
            //      
            // layoutControlItem16
            //      
             this.layoutControlItem16.Control = this.txtUnitPrice;
             this.layoutControlItem16.CustomizationFormText = "Cena ewidencyjna";
             this.layoutControlItem16.Location = new System.Drawing.Point(0, 73);
             this.layoutControlItem16.Name = "layoutControlItem16";
             this.layoutControlItem16.Size = new System.Drawing.Size(433, 24);
             this.layoutControlItem16.Text = "Cena ewidencyjna";
             this.layoutControlItem16.TextSize = new System.Drawing.Size(138, 13);
            //      
            // layoutControlItem17
            //      
             this.layoutControlItem17.Control = this.txtWorkhours;
             this.layoutControlItem17.CustomizationFormText = "Pracochłonność";
             this.layoutControlItem17.Location = new System.Drawing.Point(0, 97);
             this.layoutControlItem17.Name = "layoutControlItem17";
             this.layoutControlItem17.Size = new System.Drawing.Size(238, 24);
             this.layoutControlItem17.Text = "Pracochłonność";
             this.layoutControlItem17.TextSize = new System.Drawing.Size(138, 13);
            //      
            // layoutControlItemWorkUoM
            //      
             this.layoutControlItemWorkUoM.Control = this.cmbWorkUnit;
             this.layoutControlItemWorkUoM.CustomizationFormText = "JM";
             this.layoutControlItemWorkUoM.Location = new System.Drawing.Point(238, 97);
             this.layoutControlItemWorkUoM.Name = "layoutControlItemWorkUoM";
             this.layoutControlItemWorkUoM.Size = new System.Drawing.Size(195, 24);
             this.layoutControlItemWorkUoM.Text = "JM";
             this.layoutControlItemWorkUoM.TextSize = new System.Drawing.Size(0, 0);
             this.layoutControlItemWorkUoM.TextVisible = false;
            //      
            // layoutControlItemParentReceiptDelay
            //      
             this.layoutControlItemParentReceiptDelay.Control = this.txtParentReceiptDelay;
             this.layoutControlItemParentReceiptDelay.CustomizationFormText = "Czas międzyzleceniowy [min]";
             this.layoutControlItemParentReceiptDelay.Location = new System.Drawing.Point(0, 121);
             this.layoutControlItemParentReceiptDelay.Name = "layoutControlItemParentReceiptDelay";
             this.layoutControlItemParentReceiptDelay.Size = new System.Drawing.Size(237, 24);
             this.layoutControlItemParentReceiptDelay.Text = "Czas międzyzleceniowy [min]";
             this.layoutControlItemParentReceiptDelay.TextSize = new System.Drawing.Size(138, 13);
            //      
            // layoutControlItemParentReceiptDelayType
            //      
             this.layoutControlItemParentReceiptDelayType.Control = this.cmbParentReceiptDelayType;
             this.layoutControlItemParentReceiptDelayType.CustomizationFormText = "Typ";
             this.layoutControlItemParentReceiptDelayType.Location = new System.Drawing.Point(237, 121);
             this.layoutControlItemParentReceiptDelayType.MinSize = new System.Drawing.Size(194, 24);
             this.layoutControlItemParentReceiptDelayType.Name = "layoutControlItemParentReceiptDelayType";
             this.layoutControlItemParentReceiptDelayType.Size = new System.Drawing.Size(196, 24);
             this.layoutControlItemParentReceiptDelayType.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
             this.layoutControlItemParentReceiptDelayType.Text = "Typ";
             this.layoutControlItemParentReceiptDelayType.TextSize = new System.Drawing.Size(0, 0);
             this.layoutControlItemParentReceiptDelayType.TextVisible = false;
            //      
            // layoutControlItem25
            //      
             this.layoutControlItem25.Control = this.txtLotSize;
             this.layoutControlItem25.CustomizationFormText = "Partia";
             this.layoutControlItem25.Location = new System.Drawing.Point(0, 170);
             this.layoutControlItem25.Name = "layoutControlItem25";
             this.layoutControlItem25.Size = new System.Drawing.Size(433, 24);
             this.layoutControlItem25.Text = "Wielkość partii";
             this.layoutControlItem25.TextSize = new System.Drawing.Size(138, 13);
            //      
            // layoutControlItem24
            //      
             this.layoutControlItem24.Control = this.txtCharge;
             this.layoutControlItem24.CustomizationFormText = "Szarża";
             this.layoutControlItem24.Location = new System.Drawing.Point(0, 146);
             this.layoutControlItem24.Name = "layoutControlItem24";
             this.layoutControlItem24.Size = new System.Drawing.Size(433, 24);
             this.layoutControlItem24.Text = "Wielkość szarży";
             this.layoutControlItem24.TextSize = new System.Drawing.Size(138, 13);
            //      
            // layoutControlItem10
            //      
             this.layoutControlItem10.Control = this.txtCreatedBy;
             this.layoutControlItem10.CustomizationFormText = "Utworzył";
             this.layoutControlItem10.Location = new System.Drawing.Point(0, 195);
             this.layoutControlItem10.Name = "layoutControlItem10";
             this.layoutControlItem10.Size = new System.Drawing.Size(317, 24);
             this.layoutControlItem10.Text = "Utworzył";
             this.layoutControlItem10.TextSize = new System.Drawing.Size(138, 13);
            //      
            // layoutControlItem11
            //      
             this.layoutControlItem11.Control = this.dtCreateDate;
             this.layoutControlItem11.CustomizationFormText = "layoutControlItem11";
             this.layoutControlItem11.Location = new System.Drawing.Point(317, 195);
             this.layoutControlItem11.Name = "layoutControlItem11";
             this.layoutControlItem11.Size = new System.Drawing.Size(116, 24);
             this.layoutControlItem11.TextSize = new System.Drawing.Size(0, 0);
             this.layoutControlItem11.TextVisible = false;
            //      
            // layoutControlItem12
            //      
             this.layoutControlItem12.Control = this.txtModifiedBy;
             this.layoutControlItem12.CustomizationFormText = "Zmodyfikował";
             this.layoutControlItem12.Location = new System.Drawing.Point(0, 219);
             this.layoutControlItem12.Name = "layoutControlItem12";
             this.layoutControlItem12.Size = new System.Drawing.Size(317, 24);
             this.layoutControlItem12.Text = "Zmodyfikował";
             this.layoutControlItem12.TextSize = new System.Drawing.Size(138, 13);
            //      
            // layoutControlItem13
            //      
             this.layoutControlItem13.Control = this.dtModifiedDate;
             this.layoutControlItem13.CustomizationFormText = "layoutControlItem13";
             this.layoutControlItem13.Location = new System.Drawing.Point(317, 219);
             this.layoutControlItem13.Name = "layoutControlItem13";
             this.layoutControlItem13.Size = new System.Drawing.Size(116, 24);
             this.layoutControlItem13.TextSize = new System.Drawing.Size(0, 0);
             this.layoutControlItem13.TextVisible = false;
            //      
            // emptySpaceItem1
            //      
             this.emptySpaceItem1.AllowHotTrack = false;
             this.emptySpaceItem1.CustomizationFormText = "emptySpaceItem1";
             this.emptySpaceItem1.Location = new System.Drawing.Point(0, 316);
             this.emptySpaceItem1.Name = "emptySpaceItem1";
             this.emptySpaceItem1.Size = new System.Drawing.Size(433, 59);
             this.emptySpaceItem1.TextSize = new System.Drawing.Size(0, 0);
            //      
            // simpleSeparator4
            //      
             this.simpleSeparator4.AllowHotTrack = false;
             this.simpleSeparator4.CustomizationFormText = "simpleSeparator4";
             this.simpleSeparator4.Location = new System.Drawing.Point(0, 145);
             this.simpleSeparator4.Name = "simpleSeparator4";
             this.simpleSeparator4.Size = new System.Drawing.Size(433, 1);
            //      
            // simpleSeparator1
            //      
             this.simpleSeparator1.AllowHotTrack = false;
             this.simpleSeparator1.Location = new System.Drawing.Point(0, 194);
             this.simpleSeparator1.Name = "simpleSeparator1";
             this.simpleSeparator1.Size = new System.Drawing.Size(433, 1);
            //      
            // simpleSeparator2
            //      
             this.simpleSeparator2.AllowHotTrack = false;
             this.simpleSeparator2.Location = new System.Drawing.Point(0, 48);
             this.simpleSeparator2.Name = "simpleSeparator2";
             this.simpleSeparator2.Size = new System.Drawing.Size(433, 1);
            //      
            // simpleSeparator3
            //      
             this.simpleSeparator3.AllowHotTrack = false;
             this.simpleSeparator3.Location = new System.Drawing.Point(194, 243);
             this.simpleSeparator3.Name = "simpleSeparator3";
             this.simpleSeparator3.Size = new System.Drawing.Size(239, 1);
            //      
            // layoutControlItemUoMDefault
            //      
             this.layoutControlItemUoMDefault.Control = this.textEditUoMDefault;
             this.layoutControlItemUoMDefault.Location = new System.Drawing.Point(194, 244);
             this.layoutControlItemUoMDefault.Name = "layoutControlItemUoMDefault";
             this.layoutControlItemUoMDefault.Size = new System.Drawing.Size(161, 24);
             this.layoutControlItemUoMDefault.Text = "Domyślna:";
             this.layoutControlItemUoMDefault.TextAlignMode = DevExpress.XtraLayout.TextAlignModeItem.CustomSize;
             this.layoutControlItemUoMDefault.TextSize = new System.Drawing.Size(50, 13);
             this.layoutControlItemUoMDefault.TextToControlDistance = 5;
            //      
            // layoutControlItemUoMSelectedDef
            //      
             this.layoutControlItemUoMSelectedDef.Control = this.checkEditUoMDefault;
             this.layoutControlItemUoMSelectedDef.Location = new System.Drawing.Point(409, 244);
             this.layoutControlItemUoMSelectedDef.Name = "layoutControlItemUoMSelectedDef";
             this.layoutControlItemUoMSelectedDef.Size = new System.Drawing.Size(24, 24);
             this.layoutControlItemUoMSelectedDef.TextSize = new System.Drawing.Size(0, 0);
             this.layoutControlItemUoMSelectedDef.TextVisible = false;
            //      
            // layoutControlItemUoMAdd1
            //      
             this.layoutControlItemUoMAdd1.Control = this.textEditUoMAdd1;
             this.layoutControlItemUoMAdd1.Location = new System.Drawing.Point(0, 268);
             this.layoutControlItemUoMAdd1.Name = "layoutControlItemUoMAdd1";
             this.layoutControlItemUoMAdd1.Size = new System.Drawing.Size(194, 24);
             this.layoutControlItemUoMAdd1.Text = "Dodatkowa 1: ";
             this.layoutControlItemUoMAdd1.TextSize = new System.Drawing.Size(138, 13);
            //      
            // layoutControlItemUoMAdd1Converter
            //      
             this.layoutControlItemUoMAdd1Converter.Control = this.textEditUoMAdd1Converter;
             this.layoutControlItemUoMAdd1Converter.Location = new System.Drawing.Point(194, 268);
             this.layoutControlItemUoMAdd1Converter.Name = "layoutControlItemUoMAdd1Converter";
             this.layoutControlItemUoMAdd1Converter.Padding = new DevExpress.XtraLayout.Utils.Padding(10, 2, 2, 2);
             this.layoutControlItemUoMAdd1Converter.Size = new System.Drawing.Size(161, 24);
             this.layoutControlItemUoMAdd1Converter.Text = "= ";
             this.layoutControlItemUoMAdd1Converter.TextAlignMode = DevExpress.XtraLayout.TextAlignModeItem.CustomSize;
             this.layoutControlItemUoMAdd1Converter.TextSize = new System.Drawing.Size(11, 13);
             this.layoutControlItemUoMAdd1Converter.TextToControlDistance = 0;
            //      
            // layoutControlItemUoMSelectedAdd1
            //      
             this.layoutControlItemUoMSelectedAdd1.Control = this.checkEditUoMAdd1;
             this.layoutControlItemUoMSelectedAdd1.Location = new System.Drawing.Point(409, 268);
             this.layoutControlItemUoMSelectedAdd1.Name = "layoutControlItemUoMSelectedAdd1";
             this.layoutControlItemUoMSelectedAdd1.Size = new System.Drawing.Size(24, 24);
             this.layoutControlItemUoMSelectedAdd1.TextSize = new System.Drawing.Size(0, 0);
             this.layoutControlItemUoMSelectedAdd1.TextVisible = false;
            //      
            // layoutControlItemUoMAdd2
            //      
             this.layoutControlItemUoMAdd2.Control = this.textEditUoMAdd2;
             this.layoutControlItemUoMAdd2.Location = new System.Drawing.Point(0, 292);
             this.layoutControlItemUoMAdd2.Name = "layoutControlItemUoMAdd2";
             this.layoutControlItemUoMAdd2.Size = new System.Drawing.Size(194, 24);
             this.layoutControlItemUoMAdd2.Text = "Dodatkowa 2: ";
             this.layoutControlItemUoMAdd2.TextSize = new System.Drawing.Size(138, 13);
            //      
            // layoutControlItemUoMAdd2Converter
            //      
             this.layoutControlItemUoMAdd2Converter.Control = this.textEditUoMAdd2Converter;
             this.layoutControlItemUoMAdd2Converter.Location = new System.Drawing.Point(194, 292);
             this.layoutControlItemUoMAdd2Converter.Name = "layoutControlItemUoMAdd2Converter";
             this.layoutControlItemUoMAdd2Converter.Padding = new DevExpress.XtraLayout.Utils.Padding(10, 2, 2, 2);
             this.layoutControlItemUoMAdd2Converter.Size = new System.Drawing.Size(161, 24);
             this.layoutControlItemUoMAdd2Converter.Text = "= ";
             this.layoutControlItemUoMAdd2Converter.TextAlignMode = DevExpress.XtraLayout.TextAlignModeItem.CustomSize;
             this.layoutControlItemUoMAdd2Converter.TextSize = new System.Drawing.Size(11, 13);
             this.layoutControlItemUoMAdd2Converter.TextToControlDistance = 0;
            //      
            // layoutControlItemUoMSelectedAdd2
            //      
             this.layoutControlItemUoMSelectedAdd2.Control = this.checkEditUoMAdd2;
             this.layoutControlItemUoMSelectedAdd2.Location = new System.Drawing.Point(409, 292);
             this.layoutControlItemUoMSelectedAdd2.Name = "layoutControlItemUoMSelectedAdd2";
             this.layoutControlItemUoMSelectedAdd2.Size = new System.Drawing.Size(24, 24);
             this.layoutControlItemUoMSelectedAdd2.TextSize = new System.Drawing.Size(0, 0);
             this.layoutControlItemUoMSelectedAdd2.TextVisible = false;
            //      
            // layoutControlItemUoMRegister
            //      
             this.layoutControlItemUoMRegister.Control = this.textEditUoMRegister;
             this.layoutControlItemUoMRegister.Location = new System.Drawing.Point(0, 243);
             this.layoutControlItemUoMRegister.Name = "layoutControlItemUoMRegister";
             this.layoutControlItemUoMRegister.Size = new System.Drawing.Size(194, 25);
             this.layoutControlItemUoMRegister.Text = "Ewidencyjna: ";
             this.layoutControlItemUoMRegister.TextSize = new System.Drawing.Size(138, 13);
            //      
            // labelItemUoMRegistert1
            //      
             this.labelItemUoMRegistert1.AllowHotTrack = false;
             this.labelItemUoMRegistert1.Location = new System.Drawing.Point(355, 268);
             this.labelItemUoMRegistert1.Name = "labelItemUoMRegistert1";
             this.labelItemUoMRegistert1.Size = new System.Drawing.Size(54, 24);
             this.labelItemUoMRegistert1.Text = "UoM";
             this.labelItemUoMRegistert1.TextAlignMode = DevExpress.XtraLayout.TextAlignModeItem.AutoSize;
             this.labelItemUoMRegistert1.TextSize = new System.Drawing.Size(50, 20);
            //      
            // labelItemUoMRegistert2
            //      
             this.labelItemUoMRegistert2.AllowHotTrack = false;
             this.labelItemUoMRegistert2.Location = new System.Drawing.Point(355, 292);
             this.labelItemUoMRegistert2.Name = "labelItemUoMRegistert2";
             this.labelItemUoMRegistert2.Size = new System.Drawing.Size(54, 24);
             this.labelItemUoMRegistert2.Text = "UoM";
             this.labelItemUoMRegistert2.TextAlignMode = DevExpress.XtraLayout.TextAlignModeItem.AutoSize;
             this.labelItemUoMRegistert2.TextSize = new System.Drawing.Size(50, 20);
            //      
            // emptySpaceItem2
            //      
             this.emptySpaceItem2.AllowHotTrack = false;
             this.emptySpaceItem2.Location = new System.Drawing.Point(355, 244);
             this.emptySpaceItem2.Name = "emptySpaceItem2";
             this.emptySpaceItem2.Size = new System.Drawing.Size(54, 24);
             this.emptySpaceItem2.TextAlignMode = DevExpress.XtraLayout.TextAlignModeItem.AutoSize;
             this.emptySpaceItem2.TextSize = new System.Drawing.Size(0, 0);
            //      
            // layoutControlGroupPicture
            //      
             this.layoutControlGroupPicture.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
             this.layoutControlItem21});
             this.layoutControlGroupPicture.Location = new System.Drawing.Point(758, 0);
             this.layoutControlGroupPicture.Name = "layoutControlGroupPicture";
             this.layoutControlGroupPicture.Size = new System.Drawing.Size(256, 420);
             this.layoutControlGroupPicture.Text = "Obraz";
             this.layoutControlGroupPicture.TextVisible = false;
            //      
            // layoutControlItem21
            //      
             this.layoutControlItem21.Control = this.cmbPicture;
             this.layoutControlItem21.CustomizationFormText = "Obraz";
             this.layoutControlItem21.Location = new System.Drawing.Point(0, 0);
             this.layoutControlItem21.Name = "layoutControlItem21";
             this.layoutControlItem21.Size = new System.Drawing.Size(232, 396);
             this.layoutControlItem21.Text = "Obraz";
             this.layoutControlItem21.TextLocation = DevExpress.Utils.Locations.Top;
             this.layoutControlItem21.TextSize = new System.Drawing.Size(138, 13);
            //      
            // AdditionalFieldsGroup
            //      
             this.AdditionalFieldsGroup.ContentImageOptions.Alignment = System.Drawing.ContentAlignment.TopLeft;
             this.AdditionalFieldsGroup.ExpandButtonMode = DevExpress.Utils.Controls.ExpandButtonMode.Inverted;
             this.AdditionalFieldsGroup.ExpandButtonVisible = true;
             this.AdditionalFieldsGroup.Location = new System.Drawing.Point(457, 0);
             this.AdditionalFieldsGroup.Name = "AdditionalFieldsGroup";
             this.AdditionalFieldsGroup.Size = new System.Drawing.Size(301, 420);
             this.AdditionalFieldsGroup.Text = "Pola dodatkowe";
            //      
            // tbOperations
            //      
             this.tbOperations.CustomizationFormText = "Marszruta";
             this.tbOperations.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
             this.layoutControlItem26});
             this.tbOperations.Location = new System.Drawing.Point(0, 0);
             this.tbOperations.Name = "tbOperations";
             this.tbOperations.OptionsItemText.TextToControlDistance = 2;
             this.tbOperations.Size = new System.Drawing.Size(1014, 420);
             this.tbOperations.Text = "Marszruta";
            //      
            // layoutControlItem26
            //      
             this.layoutControlItem26.Control = this.splitContainerControl2;
             this.layoutControlItem26.CustomizationFormText = "layoutControlItem26";
             this.layoutControlItem26.Location = new System.Drawing.Point(0, 0);
             this.layoutControlItem26.Name = "layoutControlItem26";
             this.layoutControlItem26.Size = new System.Drawing.Size(1014, 420);
             this.layoutControlItem26.TextSize = new System.Drawing.Size(0, 0);
             this.layoutControlItem26.TextVisible = false;
            //      
            // tbMaterials
            //      
             this.tbMaterials.CustomizationFormText = "BOM";
             this.tbMaterials.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
             this.layoutControlItem28,
             this.layoutControlItem27});
             this.tbMaterials.Location = new System.Drawing.Point(0, 0);
             this.tbMaterials.Name = "tbMaterials";
             this.tbMaterials.OptionsItemText.TextToControlDistance = 2;
             this.tbMaterials.Size = new System.Drawing.Size(1014, 420);
             this.tbMaterials.Text = "BOM";
            //      
            // layoutControlItem28
            //      
             this.layoutControlItem28.Control = this.grdMaterials;
             this.layoutControlItem28.CustomizationFormText = "layoutControlItem28";
             this.layoutControlItem28.Location = new System.Drawing.Point(0, 28);
             this.layoutControlItem28.Name = "layoutControlItem28";
             this.layoutControlItem28.Size = new System.Drawing.Size(1014, 392);
             this.layoutControlItem28.TextSize = new System.Drawing.Size(0, 0);
             this.layoutControlItem28.TextVisible = false;
            //      
            // layoutControlItem27
            //      
             this.layoutControlItem27.Control = this.standaloneBarDockControlBOM;
             this.layoutControlItem27.CustomizationFormText = "layoutControlItem27";
             this.layoutControlItem27.Location = new System.Drawing.Point(0, 0);
             this.layoutControlItem27.Name = "layoutControlItem27";
             this.layoutControlItem27.Size = new System.Drawing.Size(1014, 28);
             this.layoutControlItem27.TextSize = new System.Drawing.Size(0, 0);
             this.layoutControlItem27.TextVisible = false;
            //      
            // tbTrash
            //      
             this.tbTrash.CustomizationFormText = "Odpady";
             this.tbTrash.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
             this.layoutControlItem30,
             this.layoutControlItem29});
             this.tbTrash.Location = new System.Drawing.Point(0, 0);
             this.tbTrash.Name = "tbTrash";
             this.tbTrash.OptionsItemText.TextToControlDistance = 2;
             this.tbTrash.Size = new System.Drawing.Size(1014, 420);
             this.tbTrash.Text = "Odpady";
            //      
            // layoutControlItem30
            //      
             this.layoutControlItem30.Control = this.grdTrash;
             this.layoutControlItem30.CustomizationFormText = "layoutControlItem30";
             this.layoutControlItem30.Location = new System.Drawing.Point(0, 28);
             this.layoutControlItem30.Name = "layoutControlItem30";
             this.layoutControlItem30.Size = new System.Drawing.Size(1014, 392);
             this.layoutControlItem30.TextSize = new System.Drawing.Size(0, 0);
             this.layoutControlItem30.TextVisible = false;
            //      
            // layoutControlItem29
            //      
             this.layoutControlItem29.Control = this.standaloneBarDockControlTrash;
             this.layoutControlItem29.CustomizationFormText = "layoutControlItem29";
             this.layoutControlItem29.Location = new System.Drawing.Point(0, 0);
             this.layoutControlItem29.Name = "layoutControlItem29";
             this.layoutControlItem29.Size = new System.Drawing.Size(1014, 28);
             this.layoutControlItem29.TextSize = new System.Drawing.Size(0, 0);
             this.layoutControlItem29.TextVisible = false;
            //      
            // tbCosts
            //      
             this.tbCosts.CustomizationFormText = "Koszty";
             this.tbCosts.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
             this.layoutControlItem31,
             this.layoutControlItem32});
             this.tbCosts.Location = new System.Drawing.Point(0, 0);
             this.tbCosts.Name = "tbCosts";
             this.tbCosts.OptionsItemText.TextToControlDistance = 2;
             this.tbCosts.Size = new System.Drawing.Size(1014, 420);
             this.tbCosts.Text = "Koszty";
            //      
            // layoutControlItem31
            //      
             this.layoutControlItem31.Control = this.standaloneBarDockControlCosts;
             this.layoutControlItem31.CustomizationFormText = "layoutControlItem31";
             this.layoutControlItem31.Location = new System.Drawing.Point(0, 0);
             this.layoutControlItem31.Name = "layoutControlItem31";
             this.layoutControlItem31.Size = new System.Drawing.Size(1014, 28);
             this.layoutControlItem31.TextSize = new System.Drawing.Size(0, 0);
             this.layoutControlItem31.TextVisible = false;
            //      
            // layoutControlItem32
            //      
             this.layoutControlItem32.Control = this.grdCosts;
             this.layoutControlItem32.CustomizationFormText = "layoutControlItem32";
             this.layoutControlItem32.Location = new System.Drawing.Point(0, 28);
             this.layoutControlItem32.Name = "layoutControlItem32";
             this.layoutControlItem32.Size = new System.Drawing.Size(1014, 392);
             this.layoutControlItem32.TextSize = new System.Drawing.Size(0, 0);
             this.layoutControlItem32.TextVisible = false;
            //      
            // layoutControlGroup7
            //      
             this.layoutControlGroup7.CustomizationFormText = "Kalkulacja";
             this.layoutControlGroup7.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
             this.tabbedControlGroup2,
             this.layoutControlGroup13,
             this.layoutControlGroup3,
             this.layoutControlGroup4});
             this.layoutControlGroup7.Location = new System.Drawing.Point(0, 0);
             this.layoutControlGroup7.Name = "layoutControlGroup7";
             this.layoutControlGroup7.OptionsItemText.TextToControlDistance = 2;
             this.layoutControlGroup7.Size = new System.Drawing.Size(1014, 420);
             this.layoutControlGroup7.Text = "Kalkulacja";
            //      
            // tabbedControlGroup2
            //      
             this.tabbedControlGroup2.CustomizationFormText = "tabbedControlGroup2";
             this.tabbedControlGroup2.Location = new System.Drawing.Point(0, 143);
             this.tabbedControlGroup2.Name = "tabbedControlGroup2";
             this.tabbedControlGroup2.SelectedTabPage = this.layoutControlGroup8;
             this.tabbedControlGroup2.Size = new System.Drawing.Size(1014, 277);
             this.tabbedControlGroup2.TabPages.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
             this.layoutControlGroup8,
             this.layoutControlGroup9,
             this.layoutControlGroup10,
             this.layoutControlGroup11});
            //      
            // layoutControlGroup8
            //      
             this.layoutControlGroup8.CustomizationFormText = "Koszty";
             this.layoutControlGroup8.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
             this.layoutControlItem44});
             this.layoutControlGroup8.Location = new System.Drawing.Point(0, 0);
             this.layoutControlGroup8.Name = "layoutControlGroup8";
             this.layoutControlGroup8.OptionsItemText.TextToControlDistance = 2;
             this.layoutControlGroup8.Size = new System.Drawing.Size(990, 230);
             this.layoutControlGroup8.Text = "Koszty";
            //      
            // layoutControlItem44
            //      
             this.layoutControlItem44.Control = this.ChartCosts;
             this.layoutControlItem44.CustomizationFormText = "layoutControlItem44";
             this.layoutControlItem44.Location = new System.Drawing.Point(0, 0);
             this.layoutControlItem44.Name = "layoutControlItem44";
             this.layoutControlItem44.Size = new System.Drawing.Size(990, 230);
             this.layoutControlItem44.TextSize = new System.Drawing.Size(0, 0);
             this.layoutControlItem44.TextVisible = false;
            //      
            // layoutControlGroup9
            //      
             this.layoutControlGroup9.CustomizationFormText = "Materiały";
             this.layoutControlGroup9.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
             this.layoutControlItem45});
             this.layoutControlGroup9.Location = new System.Drawing.Point(0, 0);
             this.layoutControlGroup9.Name = "layoutControlGroup9";
             this.layoutControlGroup9.OptionsItemText.TextToControlDistance = 2;
             this.layoutControlGroup9.Size = new System.Drawing.Size(990, 230);
             this.layoutControlGroup9.Text = "Materiały";
            //      
            // layoutControlItem45
            //      
             this.layoutControlItem45.Control = this.ChartMaterials;
             this.layoutControlItem45.CustomizationFormText = "layoutControlItem45";
             this.layoutControlItem45.Location = new System.Drawing.Point(0, 0);
             this.layoutControlItem45.Name = "layoutControlItem45";
             this.layoutControlItem45.Size = new System.Drawing.Size(990, 230);
             this.layoutControlItem45.TextSize = new System.Drawing.Size(0, 0);
             this.layoutControlItem45.TextVisible = false;
            //      
            // layoutControlGroup10
            //      
             this.layoutControlGroup10.CustomizationFormText = "Operacje";
             this.layoutControlGroup10.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
             this.layoutControlItem46});
             this.layoutControlGroup10.Location = new System.Drawing.Point(0, 0);
             this.layoutControlGroup10.Name = "layoutControlGroup10";
             this.layoutControlGroup10.OptionsItemText.TextToControlDistance = 2;
             this.layoutControlGroup10.Size = new System.Drawing.Size(990, 230);
             this.layoutControlGroup10.Text = "Operacje";
            //      
            // layoutControlItem46
            //      
             this.layoutControlItem46.Control = this.ChartOperations;
             this.layoutControlItem46.CustomizationFormText = "layoutControlItem46";
             this.layoutControlItem46.Location = new System.Drawing.Point(0, 0);
             this.layoutControlItem46.Name = "layoutControlItem46";
             this.layoutControlItem46.Size = new System.Drawing.Size(990, 230);
             this.layoutControlItem46.TextSize = new System.Drawing.Size(0, 0);
             this.layoutControlItem46.TextVisible = false;
            //      
            // layoutControlGroup11
            //      
             this.layoutControlGroup11.CustomizationFormText = "Czasy";
             this.layoutControlGroup11.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
             this.layoutControlItem47});
             this.layoutControlGroup11.Location = new System.Drawing.Point(0, 0);
             this.layoutControlGroup11.Name = "layoutControlGroup11";
             this.layoutControlGroup11.OptionsItemText.TextToControlDistance = 2;
             this.layoutControlGroup11.Size = new System.Drawing.Size(990, 230);
             this.layoutControlGroup11.Text = "Czasy";
            //      
            // layoutControlItem47
            //      
             this.layoutControlItem47.Control = this.ChartTimes;
             this.layoutControlItem47.CustomizationFormText = "layoutControlItem47";
             this.layoutControlItem47.Location = new System.Drawing.Point(0, 0);
             this.layoutControlItem47.Name = "layoutControlItem47";
             this.layoutControlItem47.Size = new System.Drawing.Size(990, 230);
             this.layoutControlItem47.TextSize = new System.Drawing.Size(0, 0);
             this.layoutControlItem47.TextVisible = false;
            //      
            // layoutControlGroup13
            //      
             this.layoutControlGroup13.CustomizationFormText = "Pozostałe";
             this.layoutControlGroup13.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
             this.layoutControlItem38,
             this.layoutControlItem39,
             this.layoutControlItem42,
             this.layoutControlItem43});
             this.layoutControlGroup13.Location = new System.Drawing.Point(614, 0);
             this.layoutControlGroup13.Name = "layoutControlGroup13";
             this.layoutControlGroup13.OptionsItemText.TextToControlDistance = 2;
             this.layoutControlGroup13.Size = new System.Drawing.Size(400, 143);
             this.layoutControlGroup13.Text = "Pozostałe";
            //      
            // layoutControlItem38
            //      
             this.layoutControlItem38.Control = this.txtSaleMargin;
             this.layoutControlItem38.CustomizationFormText = "Wsp. sprzedaży";
             this.layoutControlItem38.Location = new System.Drawing.Point(0, 0);
             this.layoutControlItem38.Name = "layoutControlItem38";
             this.layoutControlItem38.Size = new System.Drawing.Size(376, 24);
             this.layoutControlItem38.Text = "Wsp. sprzedaży";
             this.layoutControlItem38.TextSize = new System.Drawing.Size(138, 13);
            //      
            // layoutControlItem39
            //      
             this.layoutControlItem39.Control = this.txtCalcSalePrice;
             this.layoutControlItem39.CustomizationFormText = "Cena sprzedaży";
             this.layoutControlItem39.Location = new System.Drawing.Point(0, 24);
             this.layoutControlItem39.Name = "layoutControlItem39";
             this.layoutControlItem39.Size = new System.Drawing.Size(376, 24);
             this.layoutControlItem39.Text = "Cena sprzedaży";
             this.layoutControlItem39.TextSize = new System.Drawing.Size(138, 13);
            //      
            // layoutControlItem42
            //      
             this.layoutControlItem42.Control = this.txtSumTotal;
             this.layoutControlItem42.CustomizationFormText = "Łączny koszt";
             this.layoutControlItem42.Location = new System.Drawing.Point(0, 48);
             this.layoutControlItem42.Name = "layoutControlItem42";
             this.layoutControlItem42.Size = new System.Drawing.Size(376, 24);
             this.layoutControlItem42.Text = "Łączny koszt";
             this.layoutControlItem42.TextSize = new System.Drawing.Size(138, 13);
            //      
            // layoutControlItem43
            //      
             this.layoutControlItem43.Control = this.txtTimeTotal;
             this.layoutControlItem43.CustomizationFormText = "Łączny czas [rbg]";
             this.layoutControlItem43.Location = new System.Drawing.Point(0, 72);
             this.layoutControlItem43.Name = "layoutControlItem43";
             this.layoutControlItem43.Size = new System.Drawing.Size(376, 26);
             this.layoutControlItem43.Text = "Łączny czas [rbg]";
             this.layoutControlItem43.TextSize = new System.Drawing.Size(138, 13);
            //      
            // layoutControlGroup3
            //      
             this.layoutControlGroup3.CustomizationFormText = "Składnik kosztu";
             this.layoutControlGroup3.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
             this.layoutControlItem34,
             this.layoutControlItem36,
             this.layoutControlItem37,
             this.layoutControlItem35});
             this.layoutControlGroup3.Location = new System.Drawing.Point(279, 0);
             this.layoutControlGroup3.Name = "layoutControlGroup3";
             this.layoutControlGroup3.OptionsItemText.TextToControlDistance = 2;
             this.layoutControlGroup3.Size = new System.Drawing.Size(335, 143);
             this.layoutControlGroup3.Text = "Składnik kosztu";
            //      
            // layoutControlItem34
            //      
             this.layoutControlItem34.Control = this.txtSumMaterials;
             this.layoutControlItem34.CustomizationFormText = "Materiały";
             this.layoutControlItem34.Location = new System.Drawing.Point(0, 0);
             this.layoutControlItem34.Name = "layoutControlItem34";
             this.layoutControlItem34.Size = new System.Drawing.Size(311, 24);
             this.layoutControlItem34.Text = "Materiały";
             this.layoutControlItem34.TextSize = new System.Drawing.Size(138, 13);
            //      
            // layoutControlItem36
            //      
             this.layoutControlItem36.Control = this.txtSumCosts;
             this.layoutControlItem36.CustomizationFormText = "Koszty";
             this.layoutControlItem36.Location = new System.Drawing.Point(0, 24);
             this.layoutControlItem36.Name = "layoutControlItem36";
             this.layoutControlItem36.Size = new System.Drawing.Size(311, 24);
             this.layoutControlItem36.Text = "Koszty";
             this.layoutControlItem36.TextSize = new System.Drawing.Size(138, 13);
            //      
            // layoutControlItem37
            //      
             this.layoutControlItem37.Control = this.txtSumCostsFixed;
             this.layoutControlItem37.CustomizationFormText = "Koszty stałe";
             this.layoutControlItem37.Location = new System.Drawing.Point(0, 48);
             this.layoutControlItem37.Name = "layoutControlItem37";
             this.layoutControlItem37.Size = new System.Drawing.Size(311, 24);
             this.layoutControlItem37.Text = "Koszty stałe";
             this.layoutControlItem37.TextSize = new System.Drawing.Size(138, 13);
            //      
            // layoutControlItem35
            //      
             this.layoutControlItem35.Control = this.txtSumOperation;
             this.layoutControlItem35.CustomizationFormText = "Operacje";
             this.layoutControlItem35.Location = new System.Drawing.Point(0, 72);
             this.layoutControlItem35.Name = "layoutControlItem35";
             this.layoutControlItem35.Size = new System.Drawing.Size(311, 26);
             this.layoutControlItem35.Text = "Operacje";
             this.layoutControlItem35.TextSize = new System.Drawing.Size(138, 13);
            //      
            // layoutControlGroup4
            //      
             this.layoutControlGroup4.CustomizationFormText = "Kalkulacja";
             this.layoutControlGroup4.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
             this.layoutControlItem33,
             this.layoutControlItem40,
             this.layoutControlItem41,
             this.layoutControlItem49});
             this.layoutControlGroup4.Location = new System.Drawing.Point(0, 0);
             this.layoutControlGroup4.Name = "layoutControlGroup4";
             this.layoutControlGroup4.OptionsItemText.TextToControlDistance = 2;
             this.layoutControlGroup4.Size = new System.Drawing.Size(279, 143);
             this.layoutControlGroup4.Text = "Kalkulacja";
            //      
            // layoutControlItem33
            //      
             this.layoutControlItem33.Control = this.txtQTYToMake;
             this.layoutControlItem33.CustomizationFormText = "Ilość kalkulowana";
             this.layoutControlItem33.Location = new System.Drawing.Point(0, 0);
             this.layoutControlItem33.Name = "layoutControlItem33";
             this.layoutControlItem33.Size = new System.Drawing.Size(255, 24);
             this.layoutControlItem33.Text = "Ilość kalkulowana";
             this.layoutControlItem33.TextSize = new System.Drawing.Size(138, 13);
            //      
            // layoutControlItem40
            //      
             this.layoutControlItem40.Control = this.txtUnitCalculatePrice;
             this.layoutControlItem40.CustomizationFormText = "Koszt jednostkowy";
             this.layoutControlItem40.Location = new System.Drawing.Point(0, 24);
             this.layoutControlItem40.Name = "layoutControlItem40";
             this.layoutControlItem40.Size = new System.Drawing.Size(255, 24);
             this.layoutControlItem40.Text = "Koszt jednostkowy";
             this.layoutControlItem40.TextSize = new System.Drawing.Size(138, 13);
            //      
            // layoutControlItem41
            //      
             this.layoutControlItem41.Control = this.txtUnitTime;
             this.layoutControlItem41.CustomizationFormText = "Czas jednostkowy[rbg]";
             this.layoutControlItem41.Location = new System.Drawing.Point(0, 48);
             this.layoutControlItem41.Name = "layoutControlItem41";
             this.layoutControlItem41.Size = new System.Drawing.Size(255, 24);
             this.layoutControlItem41.Text = "Czas jednostkowy[rbg]";
             this.layoutControlItem41.TextSize = new System.Drawing.Size(138, 13);
            //      
            // layoutControlItem49
            //      
             this.layoutControlItem49.Control = this.btnSetCost;
             this.layoutControlItem49.CustomizationFormText = "layoutControlItem49";
             this.layoutControlItem49.Location = new System.Drawing.Point(0, 72);
             this.layoutControlItem49.Name = "layoutControlItem49";
        }
    }
}
