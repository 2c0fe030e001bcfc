using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using EvviRex.Interfaces.Events;
using EvviRex.Object.DataModel;

namespace EvviRex.ModelConverterX;

/// <summary>
/// Shows the placements of a scenery as dots with the names of their models, at their latitude and longitude
/// on a grid of degrees (no map imagery). The view fits all placements and follows their changes.
/// </summary>
public class MapForm : Form, IReceivePlacementChanged
{
    private readonly Scenery _scenery;

    public MapForm(Scenery scenery)
    {
        _scenery = scenery;
        Text = "Map";
        ClientSize = new Size(500, 400);
        BackColor = Color.White;
        DoubleBuffered = true;
        ResizeRedraw = true;
        EventDistributor.Instance.RegisterComponent(this);
    }

    public void OnPlacementChanged(object placement, object sender)
    {
        Invalidate();
    }

    protected override void OnFormClosed(FormClosedEventArgs e)
    {
        EventDistributor.Instance.UnRegisterComponent(this);
        base.OnFormClosed(e);
    }

    protected override void OnPaint(PaintEventArgs e)
    {
        var placements = _scenery?.PlacementList.ToList() ?? new System.Collections.Generic.List<ObjectPlacement>();
        double minLat = placements.Count > 0 ? placements.Min(p => p.Latitude) : 0;
        double maxLat = placements.Count > 0 ? placements.Max(p => p.Latitude) : 0;
        double minLon = placements.Count > 0 ? placements.Min(p => p.Longitude) : 0;
        double maxLon = placements.Count > 0 ? placements.Max(p => p.Longitude) : 0;
        double lat0 = (minLat + maxLat) / 2, lon0 = (minLon + maxLon) / 2;
        // A degree of longitude is cos(latitude) times as long as one of latitude.
        double cos = Math.Max(0.1, Math.Cos(lat0 * Math.PI / 180));
        double span = Math.Max(0.01, Math.Max(maxLat - minLat, (maxLon - minLon) * cos)) * 1.4;
        double pixels = Math.Min(ClientSize.Width, ClientSize.Height) / span;
        PointF ToScreen(double lat, double lon) => new PointF(
            (float)(ClientSize.Width / 2 + (lon - lon0) * cos * pixels), (float)(ClientSize.Height / 2 - (lat - lat0) * pixels));

        // Grid lines every 1, 2 or 5 times a power of ten degrees, about six across the longer side.
        double view = Math.Max(ClientSize.Width, ClientSize.Height) / pixels / 6;
        double step = Math.Pow(10, Math.Floor(Math.Log10(view)));
        step *= view / step >= 5 ? 5 : view / step >= 2 ? 2 : 1;
        var g = e.Graphics;
        double halfLat = ClientSize.Height / 2 / pixels, halfLon = ClientSize.Width / 2 / pixels / cos;
        for (double lat = Math.Floor((lat0 - halfLat) / step) * step; lat <= lat0 + halfLat; lat += step)
        {
            float y = ToScreen(lat, lon0).Y;
            g.DrawLine(Pens.LightGray, 0, y, ClientSize.Width, y);
            g.DrawString(lat.ToString("0.#####"), Font, Brushes.Gray, 2, y);
        }
        for (double lon = Math.Floor((lon0 - halfLon) / step) * step; lon <= lon0 + halfLon; lon += step)
        {
            float x = ToScreen(lat0, lon).X;
            g.DrawLine(Pens.LightGray, x, 0, x, ClientSize.Height);
            g.DrawString(lon.ToString("0.#####"), Font, Brushes.Gray, x, 2);
        }
        foreach (var p in placements)
        {
            var point = ToScreen(p.Latitude, p.Longitude);
            g.FillEllipse(Brushes.Red, point.X - 4, point.Y - 4, 8, 8);
            g.DrawString(_scenery.ObjectModelList.FirstOrDefault(m => m.Guid == p.Guid)?.Name ?? "", Font, Brushes.Black, point.X + 6, point.Y - 6);
        }
    }
}
