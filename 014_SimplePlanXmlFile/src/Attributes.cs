namespace SimplePlanXmlFile
{
  /// <summary>
  ///   The set of constants that make up the Honeycomb C# standard library.  The identifiers below are
  ///   used to fetch attributes out of the XML.
  /// </summary>
  public struct Attributes
  {
    /// <summary>
    ///   The set of attribute names recognized by Honeycomb.
    /// </summary>
    public struct Names
    {
      /// <summary>
      ///   The name of the value attribute.  Contains the value of an XML element.
      /// </summary>
      public const string Value = "value";

      /// <summary>
      ///   The name of the name attribute.  Contains the name of the XML element.
      /// </summary>
      public const string Name = "name";

      /// <summary>
      ///   The name of the type attribute.  Contains the name of the type of the XML element.
      /// </summary>
      public const string Type = "type";

      /// <summary>
      ///   Usually contains a unique identifier that can used to refer to the element,
      ///   like in the featureId and alignmentId attributes below.
      /// </summary>
      public const string Id = "id";

      /// <summary>
      ///   Used for various axis specifications.
      /// </summary>
      public const string Axis = "axis";

      /// <summary>
      ///   The x-axis position.
      /// </summary>
      public const string X = "x";

      /// <summary>
      ///   The y-axis position.
      /// </summary>
      public const string Y = "y";

      /// <summary>
      ///   The z-axis position.
      /// </summary>
      public const string Z = "z";
      
      /// <summary>
      ///   The i surface normal direction component.
      /// </summary>
      public const string I = "i";
      
      /// <summary>
      ///   The j surface normal direction component.
      /// </summary>
      public const string J = "j";
      
      /// <summary>
      ///   The k surface normal direction component.
      /// </summary>
      public const string K = "k";
      
      /// <summary>
      /// Arc or circle radius.
      /// </summary>
      public const string R = "r";
      
      /// <summary>
      /// Arc or circle degrees.
      /// </summary>
      public const string A = "a";
      
      /// <summary>
      /// Arc or circle height.
      /// </summary>
      public const string H = "h";
      
      /// <summary>
      ///   Used to indicate the ID of the feature that a measured point is associated with.
      /// </summary>
      public const string FeatureId = "featureId";

      /// <summary>
      /// Used to indicate the axis name to constrain a feature to.
      /// </summary>
      public const string ToAxis = "toAxis";

      /// <summary>
      /// Used to indicate the axis name to use as the center of rotation the feature about.
      /// </summary>
      public const string AboutAxis = "aboutAxis";
      
      /// <summary>
      ///   Used to specify the ID of an alignment when constructing a feature.  Certain features require an alignment
      ///   with which to use when constructing the feature into the current work plane.
      /// </summary>
      public const string AlignId = "alignmentId";

      /// <summary>
      ///   Version Number of the plan file.
      /// </summary>
      public const string Revision = "revision";

      /// <summary>
      ///   Units of the plan file.
      /// </summary>
      public const string Units = "units";

      /// <summary>
      ///   Traceability: vendor.
      /// </summary>
      public const string Vendor = "vendor";

      /// <summary>
      ///   Traceability: application.
      /// </summary>
      public const string Application = "application";

      /// <summary>
      ///   Traceability: version.
      /// </summary>
      public const string Version = "version";

      /// <summary>
      ///   Traceability: creation date and time.
      /// </summary>
      public const string DateTime = "dateTime";

      /// <summary>
      ///   Traceability: creation time.
      /// </summary>
      public const string Time = "time";

      /// <summary>
      ///   File Access: File path.
      /// </summary>
      public const string Path = "path";

      /// <summary>
      /// Trigger offset
      /// </summary>
      public const string Offset = "offset";
    }

    /// <summary>
    ///   The set of constant values that make up the Honeycomb standard library. These
    ///   identifiers are used to retrieve XML attributes that have a value of this type.
    /// </summary>
    public struct Values
    {
      /// <summary>
      /// Profile.
      /// </summary>
      public const string Angle = "angle";

      /// <summary>
      /// GD&amp;T type identifier.
      /// </summary>
      public const string Angularity = "angularity";

      /// <summary>
      /// GD&amp;T type identifier.
      /// </summary>
      public const string Circularity = "circularity";

      /// <summary>
      /// GD&amp;T type identifier.
      /// </summary>
      public const string Coaxiality = "coaxiality";

      /// <summary>
      /// GD&amp;T type identifier.
      /// </summary>
      public const string Concentricity = "concentricity";
            
      /// <summary>
      ///   Surface normal distance type.
      /// </summary>
      public const string TwoD = "2D";
      
      /// <summary>
      ///   Surface normal distance type.
      /// </summary>
      public const string ThreeD = "3D";

      /// <summary>
      ///   Perpendicular distance type.
      /// </summary>
      public const string Perpendicular = "perpendicular";

      /// <summary>
      ///   Parallel distance type.
      /// </summary>
      public const string ParallelX = "parallelX";

      /// <summary>
      ///   Parallel distance type.
      /// </summary>
      public const string ParallelY = "parallelY";

      /// <summary>
      ///   Parallel distance type.
      /// </summary>
      public const string ParallelZ = "parallelZ";
      
      /// <summary>
      ///   Parallel distance type.
      /// </summary>
      public const string ParallelFeature = "parallelFeature";
      
      /// <summary>
      ///   Perpendicular distance type.
      /// </summary>
      public const string PerpendicularX = "perpendicularX";

      /// <summary>
      ///   Perpendicular distance type.
      /// </summary>
      public const string PerpendicularY = "perpendicularY";

      /// <summary>
      ///   Perpendicular distance type.
      /// </summary>
      public const string PerpendicularZ = "perpendicularZ";
      
      /// <summary>
      ///   Perpendicular distance type.
      /// </summary>
      public const string PerpendicularFeature = "perpendicularFeature";

      /// <summary>
      /// Dimensioning Circle Radius Comp Type
      /// </summary>
      public const string AddRadius = "addRadius";

      /// <summary>
      /// Dimensioning Circle Radius Comp Type
      /// </summary>
      public const string SubtractRadius = "subtractRadius";

      /// <summary>
      /// Dimensioning Circle Radius Comp Type
      /// </summary>
      public const string NoRadius = "noRadius";

      /// <summary>
      ///   Dimension.
      /// </summary>
      public const string Location = "location";

      /// <summary>
      ///   Dimension.
      /// </summary>
      public const string Distance = "distance";

      /// <summary>
      ///  Value type.
      /// </summary>
      public const string X = "X";

      /// <summary>
      ///   Value type.
      /// </summary>
      public const string Y = "Y";

      /// <summary>
      ///   Value type.
      /// </summary>
      public const string Z = "Z";
      
      /// <summary>
      ///   Value type.
      /// </summary>
      public const string D = "D";

      /// <summary>
      ///   Value type.
      /// </summary>
      public const string R = "R";

      /// <summary>
      ///   Value type.  
      /// </summary>
      public const string A = "A";

      /// <summary>
      ///   Value type.
      /// </summary>
      public const string H = "H";
      
      /// <summary>
      /// Value type.
      /// </summary>
      public const string L = "L";

      /// <summary>
      /// Value type.
      /// </summary>
      public const string PA = "PA";

      /// <summary>
      /// Value type.
      /// </summary>
      public const string PD = "PD";

      /// <summary>
      /// Value type.
      /// </summary>
      public const string PR = "PR";

      /// <summary>
      /// Value type.
      /// </summary>
      public const string RS = "RS";

      /// <summary>
      /// Value type.
      /// </summary>
      public const string RT = "RT";

      /// <summary>
      /// Value type.
      /// </summary>
      public const string S = "S";

      /// <summary>
      /// Value type.
      /// </summary>
      public const string T = "T";

      /// <summary>
      /// Value type.
      /// </summary>
      public const string V = "V";

      /// <summary>
      /// Deviation type.
      /// </summary>
      public const string Flatness = "flatness";

      /// <summary>
      /// Deviation type.
      /// </summary>
      public const string Roundness = "roundness";

      /// <summary>
      /// Deviation type.
      /// </summary>
      public const string Cylindricity = "cylindricity";

      /// <summary>
      /// Deviation type.
      /// </summary>
      public const string Parallelism = "parallelism";

      /// <summary>
      /// Deviation type.
      /// </summary>
      public const string Perpendicularity = "perpendicularity";

      /// <summary>
      /// Deviation type.
      /// </summary>
      public const string Position = "position";

      /// <summary>
      /// Deviation type.
      /// </summary>
      public const string LineProfile = "lineProfile";

      /// <summary>
      /// Deviation type.
      /// </summary>
      public const string SurfaceProfile = "surfaceProfile";

      /// <summary>
      /// Deviation type.
      /// </summary>
      public const string CircularRunout = "circularRunout";

      /// <summary>
      /// Deviation type.
      /// </summary>
      public const string TotalRunout = "totalRunout";

      /// <summary>
      /// Deviation type.
      /// </summary>
      public const string Straightness = "straightness";

      /// <summary>
      /// Deviation type.
      /// </summary>
      public const string Symmetry = "symmetry";

      /// <summary>
      /// Alignment type.
      /// </summary>
      public const string None = "none";

      /// <summary>
      /// Custom Plan File.
      /// </summary>
      public const string InspectionPlan = "inspectionPlan";

      /// <summary>
      /// Units.
      /// </summary>
      public const string MM = "mm";

      /// <summary>
      /// Units.
      /// </summary>
      public const string Inch = "in";

      /// <summary>
      /// Surface pattern.
      /// </summary>
      public const string Line = "line";

      /// <summary>
      /// Surface pattern.
      /// </summary>
      public const string Surface = "surface";

      /// <summary>
      /// Surface pattern.
      /// </summary>
      public const string Edge = "edge";
      
      /// <summary>
      ///   Surface normal distance type.
      /// </summary>
      public const string Start = "start";
      
      /// <summary>
      ///   Surface normal distance type.
      /// </summary>
      public const string End = "end";

      /// <summary>
      ///   Surface normal distance type.
      /// </summary>
      public const string Blob = "blob";

      /// <summary>
      ///   Feature type.
      /// </summary>
      public const string Cone = "cone";

      /// <summary>
      ///   Feature type.
      /// </summary>
      public const string Circle = "circle";

      /// <summary>
      ///   Feature type.
      /// </summary>
      public const string Plane = "plane";

      /// <summary>
      ///   Feature type.
      /// </summary>
      public const string Point = "point";

      /// <summary>
      ///   Feature type.
      /// </summary>
      public const string Cylinder = "cylinder";

      /// <summary>
      ///   Feature type.
      /// </summary>
      public const string EdgePoint = "edgePoint";

      /// <summary>
      ///   Feature type.   
      /// </summary>
      public const string SquareSlot = "squareSlot";

      /// <summary>
      ///   Feature type.
      /// </summary>
      public const string RoundSlot = "roundSlot";

      /// <summary>
      ///   Feature type.
      /// </summary>
      public const string Sphere = "sphere";

      /// <summary>
      ///   Feature type.
      /// </summary>
      public const string Torus = "torus";

      /// <summary>
      /// Flush and Gap feature type.
      /// </summary>
      public const string FlushAndGap = "flushAndGap";
      
      /// <summary>
      /// Profile feature type.
      /// </summary>
      public const string Profile2DFeature = "profile2D";

      #region Vectors

      /// <summary>
      /// Vector Point feature type.
      /// </summary>
      public const string VectorPoint = "vectorPoint";
      
      #endregion

      #region Points

      /// <summary>
      /// Angle Point feature type.
      /// </summary>
      public const string AnglePoint = "anglePoint";

      /// <summary>
      /// Corner Point feature type.
      /// </summary>
      public const string CornerPoint = "cornerPoint";

      /// <summary>
      /// Ellipse Center
      /// </summary>
      public const string Ellipse = "ellipse";

      /// <summary>
      /// Polygon Center
      /// </summary>
      public const string Polygon = "polygon";

      /// <summary>
      /// Notch Loacation
      /// </summary>
      public const string NotchSlot = "notchSlot";

      /// <summary>
      ///   Constructed round slot type.
      /// </summary>
      public const string ConstructedRoundSlot = "constructedRoundSlot";

      /// <summary>
      ///   Constructed bestfit slot type.
      /// </summary>
      public const string BFSlot = "bfSlot";

      /// <summary>
      ///   Constructed bestfitrotational slot type.
      /// </summary>
      public const string BFRESlot = "bfreSlot";

      /// <summary>
      ///   Constructed projection slot type.
      /// </summary>
      public const string ProjectionSlot = "projectionSlot";

      /// <summary>
      ///   Constructed cast slot type.
      /// </summary>
      public const string CastSlot = "castSlot";

      /// <summary>
      ///   Constructed origin point type.
      /// </summary>
      public const string OriginPoint = "originPoint";

      /// <summary>
      ///   Constructed offset point type.
      /// </summary>
      public const string OffsetPoint = "offsetPoint";

      /// <summary>
      ///   Constructed projction point type.
      /// </summary>
      public const string ProjectionPoint = "projectionPoint";

      /// <summary>
      ///   Constructed midpoint point type.
      /// </summary>
      public const string MidPoint = "midPoint";

      /// <summary>
      ///   Constructed drop point type.
      /// </summary>
      public const string DropPoint = "dropPoint";

      /// <summary>
      ///   Constructed pierce point type.
      /// </summary>
      public const string PiercePoint = "piercePoint";

      /// <summary>
      ///   Constructed intersection point type.
      /// </summary>
      public const string IntersectionPoint = "intersectionPoint";

      /// <summary>
      ///   Constructed cast point type.
      /// </summary>
      public const string CastPoint = "castPoint";

      /// <summary>
      ///   Constructed corner point type.
      /// </summary>
      public const string ConstructedCornerPoint = "constructedCornerPoint";

      /// <summary>
      ///   Constructed vector distance point type.
      /// </summary>
      public const string VectorDistancePoint = "vectorDistancePoint";

      #endregion

      #region Circles

      /// <summary>
      ///   Constructed bestfitrotational circle type.
      /// </summary>
      public const string BFRECircle = "bfreCircle";

      /// <summary>
      ///   Constructed bestfit circle type.
      /// </summary>
      public const string BFCircle = "bfCircle";

      /// <summary>
      ///   Constructed projection circle type.
      /// </summary>
      public const string ProjectionCircle = "projectionCircle";

      /// <summary>
      ///   Constructed reverse circle type.
      /// </summary>
      public const string ReverseCircle = "reverseCircle";

      /// <summary>
      ///   Constructed cone circle type.
      /// </summary>
      public const string ConeCircle = "coneCircle";

      /// <summary>
      ///   Constructed cast circle type.
      /// </summary>
      public const string CastCircle = "castCircle";

      /// <summary>
      ///   Constructed intersection circle type.
      /// </summary>
      public const string IntersectionCircle = "intersectionCircle";

      /// <summary>
      ///   Constructed scan arc type.
      /// </summary>
      public const string ScanSegmentArc = "scanSegmentArc";

      /// <summary>
      ///   Constructed min circle circle type.
      /// </summary>
      public const string MinCircleScan = "minCircleScan";

      /// <summary>
      ///   Constructed tanlines circle type.
      /// </summary>
      public const string TangentLinesCircle = "tangentLinesCircle";

      /// <summary>
      ///   Constructed tangent circles circle type.
      /// </summary>
      public const string TangentCirclesCircle = "tangentCirclesCircle";

      /// <summary>
      ///   Constructed sphere circle type.
      /// </summary>
      public const string SphereCircle = "sphereCircle";

      /// <summary>
      ///   Constructed cylinder circle type.
      /// </summary>
      public const string CylinderCircle = "cylinderCircle";

      #endregion

      #region Spheres

      /// <summary>
      ///   Constructed bestfitrotational sphere type.
      /// </summary>
      public const string BFRESphere = "bfreSphere";

      /// <summary>
      ///   Constructed bestfit sphere type.
      /// </summary>
      public const string BFSphere = "bfSphere";

      /// <summary>
      ///   Constructed projection sphere type.
      /// </summary>
      public const string ProjectionSphere = "projectionSphere";

      /// <summary>
      ///   Constructed reverse sphere type.
      /// </summary>
      public const string ReverseSphere = "reverseSphere";

      /// <summary>
      ///   Constructed cast sphere type.
      /// </summary>
      public const string CastSphere = "castSphere";

      #endregion

      #region Lines

      /// <summary>
      ///   Constructed scan line type.
      /// </summary>
      public const string ScanSegmentLine = "scanSegmentLine";

      /// <summary>
      ///   Constructed bestfitrotational line type.
      /// </summary>
      public const string BFRELine = "bfreLine";

      /// <summary>
      ///   Constructed bestfit line type.
      /// </summary>
      public const string BFLine = "bfLine";

      /// <summary>
      ///   Constructed projection line type.
      /// </summary>
      public const string ProjectionLine = "projectionLine";

      /// <summary>
      ///   Constructed reverse line type.
      /// </summary>
      public const string ReverseLine = "reverseLine";

      /// <summary>
      ///   Constructed mid line type.
      /// </summary>
      public const string MidLine = "midLine";

      /// <summary>
      ///   Constructed cast line type.
      /// </summary>
      public const string CastLine = "castLine";

      /// <summary>
      ///   Constructed intersection line type.
      /// </summary>
      public const string IntersectionLine = "intersectionLine";

      /// <summary>
      ///   Constructed offset line type.
      /// </summary>
      public const string OffsetLine = "offsetLine";

      /// <summary>
      ///   Constructed alignment line type.
      /// </summary>
      public const string AlignmentLine = "alignmentLine";

      /// <summary>
      ///   Constructed perpendicular line type.
      /// </summary>
      public const string PerpendicularLine = "perpendicularLine";

      /// <summary>
      ///   Constructed parallel line type.
      /// </summary>
      public const string ParallelLine = "parallelLine";

      #endregion

      #region Cones

      /// <summary>
      ///   Constructed bestfitrotational cone type.
      /// </summary>
      public const string BFRECone = "bfreCone";

      /// <summary>
      ///   Constructed bestfit cone type.
      /// </summary>
      public const string BFCone = "bfCone";

      /// <summary>
      ///   Constructed projection cone type.
      /// </summary>
      public const string ProjectionCone = "projectionCone";

      /// <summary>
      ///   Constructed reverse cone type.
      /// </summary>
      public const string ReverseCone = "reverseCone";

      /// <summary>
      ///   Constructed cast cone type.
      /// </summary>
      public const string CastCone = "castCone";

      #endregion

      #region Cylinders

      /// <summary>
      ///   Constructed bestfitrotational cylinder type.
      /// </summary>
      public const string BFRECylinder = "bfreCylinder";

      /// <summary>
      ///   Constructed bestfit cylinder type.
      /// </summary>
      public const string BFCylinder = "bfCylinder";

      /// <summary>
      ///   Constructed projection cylinder type.
      /// </summary>
      public const string ProjectionCylinder = "projectionCylinder";

      /// <summary>
      ///   Constructed reverse cylinder type.
      /// </summary> 
      public const string ReverseCylinder = "reverseCylinder";

      /// <summary>
      ///   Constructed cast cylinder type.
      /// </summary>
      public const string CastCylinder = "castCylinder";

      #endregion

      #region Planes

      /// <summary>
      ///   Constructed translated plane type.
      /// </summary>
      public const string TranslatedPlane = "translatedPlane";

      /// <summary>
      ///   Constructed bestfitrotational plane type.
      /// </summary>
      public const string BFREPlane = "bfrePlane";

      /// <summary>
      ///   Constructed bestfit plane type.
      /// </summary>
      public const string BFPlane = "bfPlane";

      /// <summary>
      ///   Constructed reverse plane type.
      /// </summary>
      public const string ReversePlane = "reversePlane";

      /// <summary>
      ///   Constructed mid plane type.
      /// </summary>
      public const string MidPlane = "midPlane";

      /// <summary>
      ///   Constructed cast plane type.
      /// </summary>
      public const string CastPlane = "castPlane";

      /// <summary>
      ///   Constructed offset plane type.
      /// </summary>
      public const string OffsetPlane = "offsetPlane";

      /// <summary>
      ///   Constructed alignment plane type.
      /// </summary>
      public const string AlignmentPlane = "alignmentPlane";

      /// <summary>
      ///   Constructed perpendicular plane type.
      /// </summary>
      public const string PerpendicularPlane = "perpendicularPlane";

      /// <summary>
      ///   Constructed parallel plane type.
      /// </summary>
      public const string ParallelPlane = "parallelPlane";

      /// <summary>
      ///   Constructed high point plane type.
      /// </summary>
      public const string HighPointPlane = "highPointPlane";

      #endregion

      #region Ellipses

      /// <summary>
      ///   Constructed bestfitrotational ellipse type.
      /// </summary>
      public const string BFREEllipse = "bfreEllipse";

      /// <summary>
      ///   Constructed bestfit ellipse type.
      /// </summary>
      public const string BFEllipse = "bfEllipse";

      /// <summary>
      ///   Constructed projection ellipse type.
      /// </summary>
      public const string ProjectionEllipse = "projectionEllipse";

      /// <summary>
      ///   Constructed reverse ellipse type.
      /// </summary>
      public const string ReverseEllipse = "reverseEllipse";

      /// <summary>
      ///   Constructed cast ellipse type.
      /// </summary>
      public const string CastEllipse = "castEllipse";

      /// <summary>
      ///   Constructed intersection ellipse type.
      /// </summary>
      public const string IntersectionEllipse = "intersectionEllipse";
      
      #endregion

      #region Mass Property Features

      /// <summary>
      ///   Constructect Width 2D
      /// </summary>
      public const string Width2DFeature = "width2DFeature";

      /// <summary>
      ///   Constructed Width 3D.
      /// </summary>
      public const string Width3DFeature = "width3DFeature";

      #endregion

      #region Square Slots

      /// <summary>
      ///   Constructed bestfit square slot type.
      /// </summary>
      public const string BFSquareSlot = "bfSquareSlot";

      /// <summary>
      ///   Constructed bestfitrotational square slot type.
      /// </summary>
      public const string BFRESquareSlot = "bfreSquareSlot";

      /// <summary>
      ///   Constructed projection square slot type.
      /// </summary>
      public const string ProjectionSquareSlot = "projectionSquareSlot";

      /// <summary>
      ///   Constructed cast square slot type.
      /// </summary>
      public const string CastSquareSlot = "castSquareSlot";
      #endregion
      
      #region Operation Types

      /// <summary>
      ///     Run Plan.
      /// </summary>
      public const string Oper = "OPER";

      /// <summary>
      ///     Report Results.
      /// </summary>
      public const string Rept = "REPT";

      /// <summary>
      ///     Input.
      /// </summary>
      public const string Input = "INPUT";

      /// <summary>
      ///     Documentation.
      /// </summary>
      public const string Documentation = "DOCUMENTATION";

      /// <summary>
      ///     Yes/No Dialog.
      /// </summary>
      public const string YesNo = "YESNO";

      /// <summary>
      ///     Display Readout Dialog.
      /// </summary>
      public const string ReadoutsDialog = "READOUTSDIALOG";

      /// <summary>
      ///     File Access: Performed Patch scan.
      /// </summary>
      public const string PatchScan = "patchScan";

      /// <summary>
      ///     File Access: Performed Perimeter scan.
      /// </summary>
      public const string PerimeterScan = "perimeterScan";

      /// <summary>
      ///     File Access: Performed Ip scan.
      /// </summary>
      public const string IPConstruction = "ipConstruction";
      #endregion
    }
  }
}
