// Stand-in for Syncfusion Essential JS 1's diagram types (paid licence, served by no registry here):
// only the members that DiagramBuilderModel uses, as plain data that serializes to JSON.
using System.Collections.Generic;
using Syncfusion.JavaScript.DataVisualization.Models.Collections;

namespace Syncfusion.JavaScript.DataVisualization {
    public class DiagramEnums {
        /// <summary>
        /// This stub declares no shapes, so only the enum's zero value exists, unlike Syncfusion's
        /// enum, which names decorator shapes.
        /// </summary>
        public enum DecoratorShapes { }
    }
}

namespace Syncfusion.JavaScript.DataVisualization.Models {
    /// <summary>
    /// Empty in this stub, unlike Syncfusion's class, which carries the diagram's settings such as
    /// nodes and connectors.
    /// </summary>
    public class DiagramProperties { }
}

namespace Syncfusion.JavaScript.DataVisualization.Models.Collections {
    public class Collection : List<object> { }
}

namespace Syncfusion.JavaScript.DataVisualization.Models.Diagram {
    public class DiagramPoint {
        public float X { get; set; }
        public float Y { get; set; }

        public DiagramPoint(float x, float y) {
            X = x;
            Y = y;
        }
    }

    public class Segment { }

    public class Decorator {
        public DiagramEnums.DecoratorShapes Shape { get; set; }
    }

    public class Label {
        public string Text { get; set; }
        public string FontColor { get; set; }
    }

    public class Connector {
        public string Name { get; set; }
        public Collection Segments { get; set; }
        public DiagramPoint SourcePoint { get; set; }
        public DiagramPoint TargetPoint { get; set; }
        public Decorator TargetDecorator { get; set; }
        public double LineWidth { get; set; }
        public string LineDashArray { get; set; }
        public Collection Labels { get; } = new Collection();
    }

    public class Header {
        public string Text { get; set; }
        public double Width { get; set; }
        public double Height { get; set; }
        public string FillColor { get; set; }
        public double FontSize { get; set; }
    }

    public class Lane {
        public string Name { get; set; }
        public Header Header { get; } = new Header();
        public double Width { get; set; }
        public double Height { get; set; }
        public string Orientation { get; set; }
        public string FillColor { get; set; }
        public double OffsetX { get; set; }
        public double OffsetY { get; set; }
    }

    public class Port {
        public string Name { get; set; }
        public DiagramPoint Offset { get; set; }
    }
}
