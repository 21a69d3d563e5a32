using System;
using System.Linq;
using LanlaZa.ApplicationServices;
using LanlaZa.EditorInput;
using Teigha.Geometry;
using Entity = Teigha.DatabaseServices.Entity;
using MLeader = Teigha.DatabaseServices.MLeader;
using MText = Teigha.DatabaseServices.MText;
using Point3dCollection = Teigha.Geometry.Point3dCollection;
using ContentType = Teigha.DatabaseServices.ContentType;
using TextAlignmentType = Teigha.DatabaseServices.TextAlignmentType;


// This is a derived jig class to handle the jigging


namespace Singletons
{
    /// <summary>
    /// Jig that builds a multileader with callout text from the points the user picks
    /// </summary>
    internal class MLeaderJig : EntityJig
    {
        // Points the user has accepted in the drawing
        private Point3dCollection userPoints;
        // Current cursor point
        private Point3d tempUserEndPoint;

        private string mCalloutText;
        private int m_LeaderPointCounter = 0;
        private int leaderVertexCounter = 0;
        public MLeaderJig(string inCallOutText) : base(new MLeader())
        {
            mCalloutText = inCallOutText;
            // will hold the users chosen points
            userPoints = new Point3dCollection();
            MLeader Leader = this.Entity as MLeader;
            // Create the Leader object with first some default
            Leader.SetDatabaseDefaults();
            Leader.ContentType = ContentType.MTextContent;
            // Create an MText object to build the Leader
            MText myText = new MText();
            try
            {
                myText.SetDatabaseDefaults();
                myText.Contents = mCalloutText;
                Leader.MText = myText;
            }
            finally
            {
                // The leader was given this MText during the try, so the local object is disposed
                // whether or not that assignment worked.
                myText?.Dispose();
            }
            // Set the Leader Object properties 
            Leader.TextStyleId = CYLAVIO.Settings.TextStyleIds.XSEC_TS_CallOutId;
            Leader.TextAlignmentType = TextAlignmentType.LeftAlignment;
            Leader.EnableFrameText = true;
            Leader.EnableDogleg = true;
            Leader.EnableLanding = true;
            Leader.DoglegLength = 1.0;

            // AddLeader returns the cluster index that GetDogleg uses later; AddLeaderLine returns
            // the separate line index kept in leaderVertexCounter.
            m_LeaderPointCounter = Leader.AddLeader();
            leaderVertexCounter = 0;
        }
        #region Private Methods
        /// <summary>
        /// This method is inherited from the jig and samples the cursor position
        /// It gets the cursor position for the end of the mleader line
        /// </summary>
        /// <param name="prompts"></param>
        /// <returns></returns>
        protected override SamplerStatus Sampler(JigPrompts prompts)
        {
            // Get the user input point
            JigPromptPointOptions jigOpts = new JigPromptPointOptions();
            jigOpts.UserInputControls = UserInputControls.Accept3dCoordinates | UserInputControls.GovernedByUCSDetect | UserInputControls.GovernedByOrthoMode;      // Use the UCS detection
            {
                if (userPoints.Count == 0)
                {
                    // Only the first pick must be a real point; an empty Enter is refused until a
                    // start point exists.
                    jigOpts.UserInputControls = jigOpts.UserInputControls | UserInputControls.NoZeroResponseAccepted;
                    jigOpts.Message = "\nEnter Start Point: ";
                    jigOpts.UseBasePoint = false;
                }
                else if (this.userPoints.Count == 1)
                {
                    jigOpts.Message = "\nEnter end point: ";
                    jigOpts.BasePoint = this.userPoints[userPoints.Count - 1];
                    jigOpts.UseBasePoint = true;
                }
                else if (this.userPoints.Count > 1)
                {
                    jigOpts.UserInputControls = jigOpts.UserInputControls | UserInputControls.Accept3dCoordinates;
                    jigOpts.BasePoint = this.userPoints[userPoints.Count - 1];
                    jigOpts.UseBasePoint = true;
                    // The end keyword is offered only from the third point onward, so a leader
                    // always has at least two accepted points before it can finish.
                    jigOpts.SetMessageAndKeywords("\nEnter Third point: ", StringTable.ReadInternedString(125307));
                }
                else
                    return SamplerStatus.Cancel;
            }
            PromptPointResult jigRes = prompts.AcquirePoint(jigOpts);
            // The end keyword finishes the leader
            if (jigRes.Status == PromptStatus.Keyword)
            {
                if (jigRes.StringResult == StringTable.ReadInternedString(125307))
                {
                    // Cancel is the only way out of the loop after the first point, so the caller
                    // has to treat this Cancel as a finished leader.
                    return SamplerStatus.Cancel;
                }
            }
            // Check if point is where the last point was entered
            if (tempUserEndPoint == jigRes.Value)
            {
                // NoChange for an unmoved cursor skips Update and stops the preview redrawing.
                return SamplerStatus.NoChange;
            }
            else if (jigRes.Status == PromptStatus.OK)
            {
                // Now update the drawentity
                tempUserEndPoint = jigRes.Value;
                return SamplerStatus.OK;
            }
            //If user control exit then stop and return a Cancel so we can exit.
            else
                return SamplerStatus.Cancel;
        }

        /// <summary>
        /// This method is also inherited from the jig and moves the end of the leader line
        /// and the text to the point taken by the Sampler
        /// </summary>
        /// <returns></returns>
        protected override bool Update()    // Handle any errors i.e. an exception
        {
            try
            {
                // Until the first pick there is no leader line and no last vertex, so Update
                // leaves the entity alone.
                if (this.userPoints.Count > 0)
                {
                    MLeader ld0 = this.Entity as MLeader;
                    // Pass the current point to the end of the leader line
                    ld0.SetLastVertex(leaderVertexCounter, tempUserEndPoint);
                    Vector3d dirToText = ld0.GetDogleg(m_LeaderPointCounter);
                    double dogLength = ld0.DoglegLength;
                    double landingGap = ld0.LandingGap;
                    // Text sits one dogleg plus landing gap past the cursor along the dogleg
                    // direction, e.g. DoglegLength 1.0 and LandingGap 0.5 put it 1.5 units out.
                    ld0.TextLocation = tempUserEndPoint + ((dogLength + landingGap) * dirToText);
                }
            }
            catch (Exception ex)
            {
                // Errors are written to the command line, and returning false tells the jig the
                // entity was not updated.
                Document doc = Application.DocumentManager.MdiActiveDocument;
                doc.Editor.WriteMessage("\n Exception: " + ex.Message);
                return false;
            }
            return true;
        }

        #endregion
        #region Public Method
        /// <summary>
        /// Adds the current point to the leader line; the first point starts the line
        /// and adds a second vertex that follows the cursor.
        /// </summary>
        public void StartLeaderLine()
        {
            MLeader store_Leader = this.Entity as MLeader;
            // The first pick creates the leader line with two vertices, so later picks append and
            // the last vertex keeps following the cursor.
            if (this.userPoints.Count == 0)
            {
                // store first user point
                leaderVertexCounter = store_Leader.AddLeaderLine(m_LeaderPointCounter);
                store_Leader.AddFirstVertex(leaderVertexCounter, tempUserEndPoint);
                // Add second point initially, it is moved as the user moves the cursor
                store_Leader.AddLastVertex(leaderVertexCounter, new Point3d(0, 0, 0));
            }
            else
            {
                // Add next point, the last vertex keeps following the cursor
                store_Leader.AddLastVertex(leaderVertexCounter, tempUserEndPoint);
            }
            // userPoints counts the accepted picks, and Sampler picks its prompt from this count,
            // so it has to be added after the vertices.
            this.userPoints.Add(tempUserEndPoint);
        }

        /// <summary>
        /// Takes the given point as the current point and adds it to the leader line
        /// </summary>
        public void SetLeaderPoint(Point3d point)
        {
            // The point passed in replaces the cursor sample, so a caller can place a vertex
            // without Sampler.
            tempUserEndPoint = point;
            StartLeaderLine();
        }

        /// <summary>
        /// Moves the text to the last accepted point of the leader line
        /// </summary>
        public void RefreshLeaderLine()
        {
            MLeader store_Leader = this.Entity as MLeader;
            if (this.userPoints.Count > 0)
            {
                // Same offset as in Update, but measured from the last accepted point rather than
                // the cursor, so the text settles on the finished line.
                Vector3d dirToText = store_Leader.GetDogleg(m_LeaderPointCounter);
                double dogLength = store_Leader.DoglegLength;
                double landingGap = store_Leader.LandingGap;
                store_Leader.TextLocation = this.userPoints[userPoints.Count - 1] + ((dogLength + landingGap) * dirToText);
            }
        }

        /// <summary>
        /// Method to return the final Entity object to the calling routine
        /// to use in a append from another route
        /// </summary>
        public Entity GetJigEntity()
        {
            return this.Entity;
        }
        #endregion
     
    }
}
