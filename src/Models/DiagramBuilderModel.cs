/*
 * Partial model holding a Syncfusion diagram's properties, plus private factory helpers that build
 * connectors, swimlane lanes, ports and points with fixed styling. The helpers only construct and
 * return objects; none of them adds anything to the held DiagramProperties, so callers must attach
 * the results to Model themselves.
 */
using Syncfusion.JavaScript.DataVisualization;
using Syncfusion.JavaScript.DataVisualization.Models;
using Syncfusion.JavaScript.DataVisualization.Models.Collections;
using Syncfusion.JavaScript.DataVisualization.Models.Diagram;

namespace ICompliance.Models
{
    public partial class DiagramBuilderModel
    {
        /// <summary>
        /// Created once per model instance and exposed read-only through Model, so callers change
        /// it in place rather than replacing it.
        /// </summary>
        private DiagramProperties _model = new DiagramProperties();

        public DiagramProperties Model
        {
            get { return _model; }
        }

        /// <summary>
        /// Builds a connector with one given segment, a given target arrow shape and dash pattern,
        /// and a fixed two-pixel line width.
        /// </summary>
        private Connector CreateConnectors(string name, DiagramEnums.DecoratorShapes decoratorShapes,
            Segment seg, string lineDashArray)
        {
            Connector connector = new Connector();
            connector.Name = name;
            connector.Segments = new Collection();
            connector.Segments.Add(seg);
            // Every connector built here gets the same endpoints, a short diagonal from (0,0) to
            // (40,40).
            connector.SourcePoint = new DiagramPoint(0, 0);
            connector.TargetPoint = new DiagramPoint(40, 40);
            connector.TargetDecorator = new Decorator();
            connector.TargetDecorator.Shape = decoratorShapes;
            connector.LineWidth = 2;
            connector.LineDashArray = lineDashArray;
            // Appends one label with empty text in black.
            connector.Labels.Add(new Label() { Text = "", FontColor = "black" });
            return connector;
        }

        private Lane CreateSwimLane(string name, string orientation, int width, int height)
        {
            Lane lane = new Lane();
            lane.Name = name;
            lane.Header.Text = "";
            lane.Header.Width = 50;
            lane.Header.Height = 50;
            lane.Header.FillColor = "#C7D4DF";
            lane.Header.FontSize = 11;
            lane.Width = width;
            lane.Height = height;
            lane.Orientation = orientation;
            lane.FillColor = "#f5f5f5";
            // Offsets are the lane's centre: a 400 by 300 lane gets OffsetX 200 and OffsetY 150;
            // integer division drops halves, so width 401 also gives 200.
            lane.OffsetX = width/2;
            lane.OffsetY = height/2;
            return lane;
        }

        private Port CreatePort(string name, float offsetx, float offsety)
        {
            Port port = new Port();
            port.Name = name;
            port.Offset = new DiagramPoint(offsetx, offsety);
            return port;
        }

        private DiagramPoint CreatePoint(double x, double y)
        {
            // DiagramPoint is built from floats, so the doubles are narrowed here.
            return new DiagramPoint((float) x, (float) y);
        }
    }
}
