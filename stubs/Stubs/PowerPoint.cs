// Stand-in for PowerPoint (Microsoft.Office.Core, Microsoft.Office.Interop.PowerPoint), a host
// program that cannot be had here. It holds only what SlideCreater calls; without PowerPoint a
// presentation opens with no slides.
using System.Collections.Generic;

namespace Microsoft.Office.Core
{
    public enum MsoTriState
    {
        msoFalse = 0,
        msoTrue = -1
    }
}

namespace Microsoft.Office.Interop.PowerPoint
{
    using Microsoft.Office.Core;

    public class Application
    {
        public Presentations Presentations { get; } = new Presentations();

        public void Quit()
        {
        }
    }

    public class Presentations
    {
        public Presentation Open2007(string FileName, MsoTriState ReadOnly, MsoTriState Untitled, MsoTriState WithWindow, MsoTriState OpenAndRepair)
        {
            return new Presentation();
        }
    }

    public class Presentation
    {
        public List<Slide> Slides { get; } = new List<Slide>();
    }

    public class Slide
    {
        public void Export(string FileName, string FilterName, int ScaleWidth, int ScaleHeight)
        {
        }
    }
}
