/*
 * Edits the first placement of the active object model in a Scenery and keeps a list of named
 * locations in the LocationList setting. Edits in the numeric boxes go through
 * UpdatePlacementObject into that placement and are announced through PlacementChanged. Placement,
 * scenery and object notifications go the other way through UpdatePlacementForm, which detaches
 * the ValueChanged handlers while writing so the change is not echoed back. Named locations are
 * stored as '|'-separated entries of ';'-separated fields (name, lat, lon, alt, hdg, scale), and
 * the combo box lists their names after a blank first item.
 */
using System;
using System.Windows.Forms;
using EvviRex.Interfaces.Events;
using EvviRex.Object.DataModel;

namespace EvviRex.ModelConverterX;

#region using

#endregion

public partial class LocationControl : UserControl, ITransmitPlacementChanged, IReceivePlacementChanged, IReceiveSceneryChanged,
    IReceiveObjectChanged
{
    /// <summary>
    /// Set by SetScenery or OnSceneryChanged; while it is null, UpdatePlacementForm and
    /// UpdatePlacementObject do nothing.
    /// </summary>
    private Scenery _scenery;
    private bool _requireAbsoluteAltitude;
    public event PlacementChanged PlacementChanged;

    /// <summary>
    /// When this property is set to true the location control won't allow
    /// to add objects to a (zero AGL) point in the scenery.
    /// This is needed if the control shall be used to position
    /// the camera position.
    /// </summary>
    public bool RequireAbsoluteAltitude
    {
        get => _requireAbsoluteAltitude;
        set
        {
            _requireAbsoluteAltitude = value;
            // The warning label and the AGL checkbox sit at almost the same spot, so only one of
            // them is shown. UpdatePlacementObject still reads the checkbox even when it is
            // hidden.
            lblAltWarning.Visible = _requireAbsoluteAltitude;
            chkAltAGL.Visible = !_requireAbsoluteAltitude;
        }
    }

    #region constructor/destructor

    public LocationControl()
    {
        InitializeComponent();
        // Setting the limits fires ValueChanged through the handlers already attached by
        // InitializeComponent, but _scenery is still null, so nothing is written.
        SetNumericLimits();
        FillComboList();
        // The finalizer below undoes this registration.
        EventDistributor.Instance.RegisterComponent(this);
    }

    ~LocationControl()
    {
        EventDistributor.Instance.UnRegisterComponent(this);
    }

    #endregion

    #region properties

    /// <summary>
    /// These properties read the current box values, converting them from decimal to double.
    /// </summary>
    public double Longitude => Convert.ToDouble(txtLon.Value);

    public double Latitude => Convert.ToDouble(txtLat.Value);

    public double Altitude => Convert.ToDouble(txtAlt.Value);

    public double Heading => Convert.ToDouble(txtHdg.Value);

    public double Scale => Convert.ToDouble(txtScale.Value);

    #endregion

    #region methods

    /// <summary>
    /// The handlers are detached, so no placement is updated and no PlacementChanged is raised.
    /// Scale and name are left unchanged.
    /// </summary>
    public void SetLocation(double lat, double lon, double hdg, double alt)
    {
        DisableTextboxValueChanged();
        txtLat.Value = Convert.ToDecimal(lat);
        txtLon.Value = Convert.ToDecimal(lon);
        txtAlt.Value = Convert.ToDecimal(alt);
        txtHdg.Value = Convert.ToDecimal(hdg);
        EnableTextboxValueChanged();
    }

    public void OnSceneryChanged(SceneryChangeLevel level, object scenery)
    {
        // Anything that is not a Scenery gives null here. Unlike SetScenery, this does not run
        // SetObject.
        _scenery = scenery as Scenery;
    }

    public void SetScenery(Scenery scenery)
    {
        _scenery = scenery;
        // SetObject can create a default placement for the active model before the boxes are
        // refreshed.
        SetObject();
    }

    public void OnPlacementChanged(object placement, object sender)
    {
        // Skips notifications this control raised itself, so the boxes it just read from are not
        // rewritten.
        if (sender != this)
            UpdatePlacementForm();
    }

    public void OnObjectChanged(ObjectChangeLevel level, object obj, object sender, string changeDescription)
    {
        if (level == ObjectChangeLevel.ObjectSelection)
            SetObject();
    }

    private void SetObject()
    {
        // A default placement, built from the settings' latitude, longitude, altitude and heading,
        // is created only when models exist and the active one has none. The boxes are refreshed
        // afterwards in either case.
        if (_scenery != null && _scenery.ObjectModelList.Count > 0 && !_scenery.ActiveObjectModelHasPlacement)
        {
            var settings = new ObjectModel3DSettingsWrapper();
            var op = new ObjectPlacement(ModelConverterXSettings.Default.DefaultLatitude,
                ModelConverterXSettings.Default.DefaultLongitude, _scenery.ActiveObjectModel.Guid,
                settings.DefaultImageComplexity);
            op.Altitude = ModelConverterXSettings.Default.DefaultAltitude;
            op.Heading = ModelConverterXSettings.Default.DefaultHeading;
            _scenery.AddItem(op);
            RaisePlacementChanged(op);
        }

        UpdatePlacementForm();
    }

    private void RaisePlacementChanged(ObjectPlacement placement)
    {
        // With no subscribers, raising the event does nothing.
        if (PlacementChanged != null)
            PlacementChanged(placement, this);
    }

    /// <summary>
    /// Values must lie inside the ranges set by SetNumericLimits, because NumericUpDown throws when
    /// Value is set out of range; for example, an altitude of 12000 exceeds the maximum of 10000.
    /// </summary>
    private void UpdatePlacementForm()
    {
        if (_scenery != null && _scenery.ActiveObjectModelHasPlacement)
        {
            DisableTextboxValueChanged();
            var op = _scenery.ActiveObjectModelFirstPlacement;
            txtLat.Value = Convert.ToDecimal(op.Latitude);
            txtLon.Value = Convert.ToDecimal(op.Longitude);
            txtAlt.Value = Convert.ToDecimal(op.Altitude);
            txtHdg.Value = Convert.ToDecimal(op.Heading);
            txtScale.Value = Convert.ToDecimal(op.Scale);
            EnableTextboxValueChanged();
        }
    }

    /// <summary>
    /// Each box handler and the AGL checkbox route here. One edit therefore rewrites all six fields
    /// of the first placement and then raises PlacementChanged.
    /// </summary>
    private void UpdatePlacementObject()
    {
        if (_scenery != null)
        {
            ObjectPlacement op;
            if (_scenery.ActiveObjectModelHasPlacement)
                op = _scenery.ActiveObjectModelFirstPlacement;
            else
            {
                // The 0,0 position is overwritten from the boxes just below.
                op = new ObjectPlacement(0, 0, _scenery.ActiveObjectModel.Guid);
                _scenery.AddItem(op);
            }

            op.Latitude = Convert.ToDouble(txtLat.Value);
            op.Longitude = Convert.ToDouble(txtLon.Value);
            op.Heading = Convert.ToDouble(txtHdg.Value);
            op.Altitude = Convert.ToDouble(txtAlt.Value);
            op.AltIsAgl = chkAltAGL.Checked;
            op.Scale = Convert.ToDouble(txtScale.Value);
            RaisePlacementChanged(op);
        }
    }

    #endregion

    #region event handling

    private void cmdShowMap_Click(object sender, System.EventArgs e)
    {
        // Passes the current scenery, which may be null.
        new MapForm(_scenery).Show();
    }

    private void cmdSaveLocation_Click(object sender, System.EventArgs e)
    {
        // Both this string and the combo parser use the current culture for decimals, so saved
        // values load back only under the same culture. The name is matched by "name;" prefix.
        if (ContainsNamedLocation(txtName.Text))
            UpdateNamedLocation(txtName.Text, txtLat.Value, txtLon.Value, txtAlt.Value, txtHdg.Value, txtScale.Value);
        else
            AddNamedLocation(txtName.Text, txtLat.Value, txtLon.Value, txtAlt.Value, txtHdg.Value, txtScale.Value);
        // Selecting the saved name fires SelectedIndexChanged, which reloads the entry into the
        // boxes.
        FillComboList(txtName.Text);
    }

    private void cmdDeleteLocation_Click(object sender, System.EventArgs e)
    {
        if (ContainsNamedLocation(txtName.Text))
        {
            // RemoveNamedLocation also refreshes the combo box.
            RemoveNamedLocation(txtName.Text);
            txtName.Text = string.Empty;
        }
    }

    private void txtLat_ValueChanged(object sender, System.EventArgs e)
    {
        // All five box handlers do the same thing: push the whole placement.
        UpdatePlacementObject();
    }

    private void txtLon_ValueChanged(object sender, System.EventArgs e)
    {
        UpdatePlacementObject();
    }

    private void txtAlt_ValueChanged(object sender, System.EventArgs e)
    {
        UpdatePlacementObject();
    }

    private void txtHdg_ValueChanged(object sender, System.EventArgs e)
    {
        UpdatePlacementObject();
    }

    private void txtScale_ValueChanged(object sender, System.EventArgs e)
    {
        UpdatePlacementObject();
    }

    #endregion

    #region private methods

    private bool ContainsNamedLocation(string name)
    {
        // This split keeps empty entries, unlike ParseLocations. Because the match includes the
        // ';', "A" does not match "AB;1;2;3;4;1".
        string[] locations = ModelConverterXSettings.Default.LocationList.Split('|');
        foreach (var location in locations)
            if (location.StartsWith(name + ";"))
                return true;
        return false;
    }

    private void UpdateNamedLocation(string name, decimal lat, decimal lon, decimal alt, decimal hdg, decimal scale)
    {
        string[] locations = ModelConverterXSettings.Default.LocationList.Split('|');
        var newlocations = string.Empty;
        foreach (var location in locations)
        {
            // Every entry starting with "name;" is replaced. For example, saving A with lat 5
            // turns "A;1;2;3;4;1|B;…" into "A;5;2;3;4;1|B;…".
            string newlocation = location.StartsWith(name + ";")
                ? $"{name};{lat};{lon};{alt};{hdg};{scale}"
                : location;
            if (newlocations.Length > 0)
                newlocations += "|";
            newlocations += newlocation;
        }

        ModelConverterXSettings.Default.LocationList = newlocations;
    }

    private void AddNamedLocation(string name, decimal lat, decimal lon, decimal alt, decimal hdg, decimal scale)
    {
        var newentry = $"{name};{lat};{lon};{alt};{hdg};{scale}";
        // The '|' is added only when the list is non-empty, so the first entry has no leading
        // separator.
        if (ModelConverterXSettings.Default.LocationList.Length > 0)
            ModelConverterXSettings.Default.LocationList += "|";
        ModelConverterXSettings.Default.LocationList += newentry;
    }

    private void RemoveNamedLocation(string name)
    {
        // ParseLocations drops blank entries, so rewriting the list also removes them.
        var entries = ParseLocations();

        var newlocations = string.Empty;
        foreach (var location in entries)
            if (!location.StartsWith(name + ";"))
            {
                if (newlocations.Length > 0)
                    newlocations += "|";
                newlocations += location;
            }

        ModelConverterXSettings.Default.LocationList = newlocations;
        FillComboList();
    }

    private void FillComboList(string select = "")
    {
        var entries = ParseLocations();
        cmbLocations.Items.Clear();
        // The blank item keeps combo index i aligned with parsed entry i-1, which
        // cmbLocations_SelectedIndexChanged relies on.
        cmbLocations.Items.Add("");
        foreach (var entry in entries)
        {
            var fields = entry.Trim().Split(';');
            cmbLocations.Items.Add(fields[0]);
        }

        // An empty select picks the blank item. Duplicate names select the first match.
        cmbLocations.SelectedItem = select;
    }

    private void SetNumericLimits()
    {
        // Each Value is set before its limits, so it stays valid under both the old and the new
        // range.
        txtLat.Value = 0;
        txtLat.Minimum = -90;
        txtLat.Maximum = 90;
        txtLon.Value = 0;
        txtLon.Minimum = -180;
        txtLon.Maximum = 180;
        txtAlt.Value = 0;
        txtAlt.Minimum = -100;
        txtAlt.Maximum = 10000;
        txtHdg.Value = 0;
        txtHdg.Minimum = -360;
        txtHdg.Maximum = 360;
        txtScale.Value = 1;
        txtScale.Minimum = 0;
        txtScale.Maximum = 100000;
    }

    private System.Collections.Generic.List<string> ParseLocations()
    {
        var locations = new System.Collections.Generic.List<string>();
        // Removing empty and whitespace-only entries here keeps indices in line with the combo
        // list, which is built from this same method.
        string[] entries = ModelConverterXSettings.Default.LocationList.Split(new[] { '|' },
            System.StringSplitOptions.RemoveEmptyEntries);
        foreach (string entry in entries)
        {
            var trimmed = entry.Trim();
            if (trimmed.Length > 0)
                locations.Add(trimmed);
        }

        return locations;
    }

    private void cmbLocations_SelectedIndexChanged(object sender, System.EventArgs e)
    {
        // The blank item at index 0 is skipped.
        if (cmbLocations.SelectedItem.ToString().Length > 0)
        {
            var entries = ParseLocations();
            var items = entries[cmbLocations.SelectedIndex - 1].Split(';');
            // The handlers are detached so the five assignments do not each trigger an update. The
            // single UpdatePlacementObject call below then pushes them all at once.
            DisableTextboxValueChanged();
            txtName.Text = items[0];
            txtLat.Value = Convert.ToDecimal(items[1]);
            txtLon.Value = Convert.ToDecimal(items[2]);
            txtAlt.Value = Convert.ToDecimal(items[3]);
            txtHdg.Value = Convert.ToDecimal(items[4]);
            txtScale.Value = Convert.ToDecimal(items[5]);
            EnableTextboxValueChanged();
            UpdatePlacementObject();
        }
    }

    /// <summary>
    /// Must be paired with exactly one EnableTextboxValueChanged; enabling twice would subscribe
    /// each handler twice.
    /// </summary>
    private void DisableTextboxValueChanged()
    {
        txtLat.ValueChanged -= txtLat_ValueChanged;
        txtLon.ValueChanged -= txtLon_ValueChanged;
        txtHdg.ValueChanged -= txtHdg_ValueChanged;
        txtAlt.ValueChanged -= txtAlt_ValueChanged;
        txtScale.ValueChanged -= txtScale_ValueChanged;
    }

    private void EnableTextboxValueChanged()
    {
        txtLat.ValueChanged += txtLat_ValueChanged;
        txtLon.ValueChanged += txtLon_ValueChanged;
        txtHdg.ValueChanged += txtHdg_ValueChanged;
        txtAlt.ValueChanged += txtAlt_ValueChanged;
        txtScale.ValueChanged += txtScale_ValueChanged;
    }

    private void ChkAltAglCheckedChanged(object sender, System.EventArgs e)
    {
        // Toggling AGL also rewrites the whole placement, not just the AltIsAgl flag.
        UpdatePlacementObject();
    }

    #endregion
}
