/*
 * Builds a side-by-side comparison of two use-case models, the user's proposed model and the
 * latest one, and shows it as a read-only grid with one row per compared field. Assigning
 * ProposedModel runs SetCollisionRecords. It walks actors, packages with their use cases and
 * paths, classes with their attributes and associations, nonfunctional requirements and glossary
 * entries, and turns each compared field into a Collision stored in the shared collisionRecord.
 * PopulateGrid then renders that list through AddRowToGrid, which hides non-colliding rows when
 * Differences only is checked and colors missing and colliding cells. LatestModel must be assigned
 * before ProposedModel, because only the ProposedModel setter starts the comparison and it does
 * nothing while either model is null.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace UCEditor
{
    /// <summary>
    /// The grid columns are, in order, an icon, the item caption, the field name, the proposed
    /// value and the latest value, and AddRowToGrid addresses cells by these positions 0 to 4.
    /// </summary>
    public class FrmCollisionResolver : Form
    {
        /// <summary>
        /// Holds the Collision list that SetCollisionRecords builds and PopulateGrid reads, and
        /// supplies each row's icon through ImageFor. It is created once in the constructor and is
        /// cleared and refilled on each rebuild.
        /// </summary>
        private CollisionRecord collisionRecord;
        /// <summary>
        /// Left side of every comparison. Each Collision's ModelObject points into this model, or
        /// is null when the item exists only in the latest model.
        /// </summary>
        private DataLayer.UCModel proposedModel;
        /// <summary>
        /// Right side of the comparison. Assigning it starts no rebuild.
        /// </summary>
        private DataLayer.UCModel latestModel;
        /// <summary>
        /// Owns the image list and tooltip created in InitializeComponent, so that Dispose can
        /// release them.
        /// </summary>
        private IContainer components;
        private DataGridView dgvCollisions;
        private DataGridViewImageColumn dgvColImage;
        private MenuStrip menuStrip1;
        private ToolStripMenuItem viewToolStripMenuItem;
        private ToolStripMenuItem showOnlyDifferencesToolStripMenuItem;
        private ToolStripMenuItem closeToolStripMenuItem;
        private DataGridViewTextBoxColumn Description;
        private DataGridViewTextBoxColumn colField;
        private DataGridViewTextBoxColumn Proposed;
        private DataGridViewTextBoxColumn Latest;
        private ImageList imageList1;
        private ToolTip ttCollisionResolver;

        /// <summary>
        /// The record is created here, so SetCollisionRecords can clear it without a null check
        /// however early a model is assigned.
        /// </summary>
        public FrmCollisionResolver()
        {
            this.InitializeComponent();
            this.collisionRecord = new CollisionRecord();
        }

        public DataLayer.UCModel ProposedModel
        {
            get { return this.proposedModel; }
            set
            {
                this.proposedModel = value;
                // Rebuilds the whole comparison and grid on each assignment. If LatestModel is
                // still null, the call returns at once and the grid stays as it was.
                this.SetCollisionRecords();
            }
        }

        public DataLayer.UCModel LatestModel
        {
            get { return this.latestModel; }
            set
            {
                // No rebuild here, so changing LatestModel after ProposedModel leaves the grid
                // showing the old comparison until ProposedModel is reassigned or Differences only
                // is toggled.
                this.latestModel = value;
            }
        }

        /// <summary>
        /// Recomputes every Collision from the two models and then redraws the grid. Rows are
        /// appended in a fixed order: actors, then each package followed by its use cases, each use
        /// case's primary path and its alternative paths, then classes with their attributes and
        /// associations, then nonfunctional requirements, then glossary entries.
        /// </summary>
        private void SetCollisionRecords()
        {
            // With either model missing there is nothing to compare, and the existing record and
            // grid are left untouched rather than cleared.
            if (this.ProposedModel == null || this.LatestModel == null)
            {
                return;
            }
            // Clearing first keeps repeated rebuilds, such as each toggle of Differences only,
            // from duplicating rows.
            this.collisionRecord.Collisions.Clear();
            // Difference returns two lists, index 0 from the proposed model and index 1 from the
            // latest. The loops below read both lists at the same position up to the length of the
            // first, so they treat them as paired item by item, with null on the side where an
            // item is absent.
            List<DataLayer.Actor>[] actors = DataLayer.UCModels.Difference<DataLayer.Actor>(new DataLayer.Actors(this.ProposedModel).All(), new DataLayer.Actors(this.LatestModel).All());
            for (int j = 0; j < actors[0].Count; j++)
            {
                // The name comes from the proposed item when it exists and from the latest one
                // otherwise, so a row still has a caption when the item exists on only one side.
                Collision collision = new Collision
                {
                    ModelObject = actors[0][j],
                    ModelItemType = ModelItemType.Actor,
                    Caption = "Actor: " + ((actors[0][j] != null) ? actors[0][j].Name : actors[1][j].Name),
                    Field = "Description",
                    Proposed = (actors[0][j] == null) ? null : actors[0][j].Description,
                    Latest = (actors[1][j] == null) ? null : actors[1][j].Description
                };
                this.collisionRecord.Collisions.Add(collision);
            }
            List<DataLayer.Package>[] packages = DataLayer.UCModels.Difference<DataLayer.Package>(new DataLayer.Packages(this.ProposedModel).All(), new DataLayer.Packages(this.LatestModel).All());
            for (int i = 0; i < packages[0].Count; i++)
            {
                // The package name found on either side becomes the filter key for the use-case
                // lookup below, so both models are queried with the same name even when the
                // package exists on only one side.
                string packageName = (packages[0][i] != null) ? packages[0][i].Name : packages[1][i].Name;
                Collision collision = new Collision
                {
                    ModelObject = packages[0][i],
                    ModelItemType = ModelItemType.Package,
                    Caption = "Package: " + packageName,
                    Field = "Description",
                    Proposed = (packages[0][i] == null) ? null : packages[0][i].Description,
                    Latest = (packages[1][i] == null) ? null : packages[1][i].Description
                };
                this.collisionRecord.Collisions.Add(collision);
                // QuoteEncode is applied to the name before it goes between the single quotes of
                // the filter text. Both models get the identical condition, so their selections
                // can be paired.
                List<DataLayer.UseCase>[] useCases = DataLayer.UCModels.Difference<DataLayer.UseCase>(new DataLayer.UseCases(this.ProposedModel).Select("Package='" + DataLayer.Utility.QuoteEncode(packageName) + "'"), new DataLayer.UseCases(this.LatestModel).Select("Package='" + DataLayer.Utility.QuoteEncode(packageName) + "'"));
                for (int k = 0; k < useCases[0].Count; k++)
                {
                    // Compare the UseCase itself
                    DataLayer.UseCase proposedUseCase = useCases[0][k];
                    DataLayer.UseCase latestUseCase = useCases[1][k];
                    // Falls back to the latest use case's name when the proposed one is missing.
                    // The same name later selects the alternative paths, so it must match the name
                    // stored on the paths.
                    string useCaseCaption = (proposedUseCase != null) ? proposedUseCase.Name : latestUseCase.Name;
                    string proposedValue = null;
                    string latestValue = null;
                    // The use case and its initiating actor may each be absent, and either case
                    // leaves the value null, which AddRowToGrid shows as not in model.
                    if ((proposedUseCase != null) && (proposedUseCase.InitiatingActor != null))
                    {
                        proposedValue = proposedUseCase.InitiatingActor.Name;
                    }
                    if ((latestUseCase != null) && (latestUseCase.InitiatingActor != null))
                    {
                        latestValue = latestUseCase.InitiatingActor.Name;
                    }
                    // The first row of each use case carries the UseCase item type, and most of
                    // its later rows use Property. ModelObject is the proposed use case in every
                    // row, or null when the use case exists only in the latest model.
                    collision = new Collision
                    {
                        ModelObject = proposedUseCase,
                        ModelItemType = ModelItemType.UseCase,
                        Caption = useCaseCaption,
                        Field = "InitiatingActor",
                        Proposed = proposedValue,
                        Latest = latestValue
                    };
                    this.collisionRecord.Collisions.Add(collision);

                    proposedValue = null;
                    latestValue = null;
                    if ((proposedUseCase != null) && (proposedUseCase.Actors != null))
                    {
                        // CommaListActors returns null for an empty list, so a use case with no
                        // other actors is displayed with the same placeholder as a missing use
                        // case.
                        proposedValue = this.CommaListActors(proposedUseCase.OtherActors);
                    }
                    if ((latestUseCase != null) && (latestUseCase.Actors != null))
                    {
                        latestValue = this.CommaListActors(latestUseCase.OtherActors);
                    }
                    collision = new Collision
                    {
                        ModelObject = proposedUseCase,
                        ModelItemType = ModelItemType.Property,
                        Caption = useCaseCaption,
                        Field = "OtherActors",
                        Proposed = proposedValue,
                        Latest = latestValue
                    };
                    this.collisionRecord.Collisions.Add(collision);

                    proposedValue = null;
                    latestValue = null;
                    // Plain string fields need only the use-case null check. A null field value
                    // and a missing use case both end up as the placeholder text in the grid.
                    if (proposedUseCase != null)
                    {
                        proposedValue = proposedUseCase.Extends;
                    }
                    if (latestUseCase != null)
                    {
                        latestValue = latestUseCase.Extends;
                    }
                    collision = new Collision
                    {
                        ModelObject = proposedUseCase,
                        ModelItemType = ModelItemType.Property,
                        Caption = useCaseCaption,
                        Field = "Extends",
                        Proposed = proposedValue,
                        Latest = latestValue
                    };
                    this.collisionRecord.Collisions.Add(collision);

                    proposedValue = null;
                    latestValue = null;
                    if (proposedUseCase != null)
                    {
                        proposedValue = proposedUseCase.SuccessGuarantees;
                    }
                    if (latestUseCase != null)
                    {
                        latestValue = latestUseCase.SuccessGuarantees;
                    }
                    collision = new Collision
                    {
                        ModelObject = proposedUseCase,
                        ModelItemType = ModelItemType.Property,
                        Caption = useCaseCaption,
                        Field = "SuccessGuarantees",
                        Proposed = proposedValue,
                        Latest = latestValue
                    };
                    this.collisionRecord.Collisions.Add(collision);

                    proposedValue = null;
                    latestValue = null;
                    if (proposedUseCase != null)
                    {
                        proposedValue = proposedUseCase.MinimalGuarantees;
                    }
                    if (latestUseCase != null)
                    {
                        latestValue = latestUseCase.MinimalGuarantees;
                    }
                    collision = new Collision
                    {
                        ModelObject = proposedUseCase,
                        ModelItemType = ModelItemType.Property,
                        Caption = useCaseCaption,
                        Field = "MinimalGuarantees",
                        Proposed = proposedValue,
                        Latest = latestValue
                    };
                    this.collisionRecord.Collisions.Add(collision);

                    proposedValue = null;
                    latestValue = null;
                    if ((proposedUseCase != null) && (proposedUseCase.NFRequirements != null))
                    {
                        // Formatted as ID (Title) pairs by CommaListNFRs. An empty list also
                        // yields null here.
                        proposedValue = this.CommaListNFRs(proposedUseCase.NFRequirements);
                    }
                    if ((latestUseCase != null) && (latestUseCase.NFRequirements != null))
                    {
                        latestValue = this.CommaListNFRs(latestUseCase.NFRequirements);
                    }
                    collision = new Collision
                    {
                        ModelObject = proposedUseCase,
                        ModelItemType = ModelItemType.AssocNFRequirement,
                        Caption = useCaseCaption,
                        Field = "NFRequirements",
                        Proposed = proposedValue,
                        Latest = latestValue
                    };
                    this.collisionRecord.Collisions.Add(collision);

                    // Compare the primary Path
                    DataLayer.Path proposedPath = null;
                    DataLayer.Path latestPath = null;
                    // The primary path is reached directly through each use case rather than
                    // through Difference. Every use-case pair therefore adds exactly four
                    // primary-path rows, with nulls where a side has no use case or no primary
                    // path.
                    if (proposedUseCase != null)
                    {
                        proposedPath = proposedUseCase.PrimaryPath;
                    }
                    if (latestUseCase != null)
                    {
                        latestPath = latestUseCase.PrimaryPath;
                    }
                    proposedValue = null;
                    latestValue = null;
                    if (proposedPath != null)
                    {
                        proposedValue = proposedPath.ExtensionPoint;
                    }
                    if (latestPath != null)
                    {
                        latestValue = latestPath.ExtensionPoint;
                    }
                    // Only this first path row carries the PrimaryPath item type, and the three
                    // after it use Property. The caption suffix /Primary path separates these rows
                    // from the use case's own rows.
                    collision = new Collision
                    {
                        ModelObject = proposedPath,
                        ModelItemType = ModelItemType.PrimaryPath,
                        Caption = useCaseCaption + "/Primary path",
                        Field = "ExtensionPoint",
                        Proposed = proposedValue,
                        Latest = latestValue
                    };
                    this.collisionRecord.Collisions.Add(collision);

                    proposedValue = null;
                    latestValue = null;
                    if (proposedPath != null)
                    {
                        proposedValue = proposedPath.Precondition;
                    }
                    if (latestPath != null)
                    {
                        latestValue = latestPath.Precondition;
                    }
                    collision = new Collision
                    {
                        ModelObject = proposedPath,
                        ModelItemType = ModelItemType.Property,
                        Caption = useCaseCaption + "/Primary path",
                        Field = "Precondition",
                        Proposed = proposedValue,
                        Latest = latestValue
                    };
                    this.collisionRecord.Collisions.Add(collision);

                    proposedValue = null;
                    latestValue = null;
                    if (proposedPath != null)
                    {
                        proposedValue = proposedPath.CasualDescription;
                    }
                    if (latestPath != null)
                    {
                        latestValue = latestPath.CasualDescription;
                    }
                    collision = new Collision
                    {
                        ModelObject = proposedPath,
                        ModelItemType = ModelItemType.Property,
                        Caption = useCaseCaption + "/Primary path",
                        Field = "CasualDescription",
                        Proposed = proposedValue,
                        Latest = latestValue
                    };
                    this.collisionRecord.Collisions.Add(collision);

                    proposedValue = null;
                    latestValue = null;
                    if (proposedPath != null)
                    {
                        proposedValue = proposedPath.MergePoint;
                    }
                    if (latestPath != null)
                    {
                        latestValue = latestPath.MergePoint;
                    }
                    collision = new Collision
                    {
                        ModelObject = proposedPath,
                        ModelItemType = ModelItemType.Property,
                        Caption = useCaseCaption + "/Primary path",
                        Field = "MergePoint",
                        Proposed = proposedValue,
                        Latest = latestValue
                    };
                    this.collisionRecord.Collisions.Add(collision);

                    // Compare the non-primary Paths
                    List<DataLayer.Path>[] paths = DataLayer.UCModels.Difference<DataLayer.Path>(new DataLayer.Paths(this.ProposedModel).Select("UseCase='" + DataLayer.Utility.QuoteEncode(useCaseCaption) + "' and not Primary"), new DataLayer.Paths(this.LatestModel).Select("UseCase='" + DataLayer.Utility.QuoteEncode(useCaseCaption) + "' and not Primary"));
                    // Alt paths are numbered from 1 by their position in the paired lists. For
                    // example, the third pair of a use case named Login gets the caption Login/Alt
                    // path 3.
                    for (int l = 0; l < paths[0].Count; l++)
                    {
                        proposedPath = paths[0][l];
                        latestPath = paths[1][l];
                        proposedValue = null;
                        latestValue = null;
                        if (proposedPath != null)
                        {
                            proposedValue = proposedPath.ExtensionPoint;
                        }
                        if (latestPath != null)
                        {
                            latestValue = latestPath.ExtensionPoint;
                        }
                        collision = new Collision
                        {
                            ModelObject = proposedPath,
                            ModelItemType = ModelItemType.AltPath,
                            Caption = useCaseCaption + "/Alt path " + (l + 1),
                            Field = "ExtensionPoint",
                            Proposed = proposedValue,
                            Latest = latestValue
                        };
                        this.collisionRecord.Collisions.Add(collision);

                        proposedValue = null;
                        latestValue = null;
                        if (proposedPath != null)
                        {
                            proposedValue = proposedPath.Precondition;
                        }
                        if (latestPath != null)
                        {
                            latestValue = latestPath.Precondition;
                        }
                        collision = new Collision
                        {
                            ModelObject = proposedPath,
                            ModelItemType = ModelItemType.Property,
                            Caption = useCaseCaption + "/Alt path " + (l + 1),
                            Field = "Precondition",
                            Proposed = proposedValue,
                            Latest = latestValue
                        };
                        this.collisionRecord.Collisions.Add(collision);

                        proposedValue = null;
                        latestValue = null;
                        if (proposedPath != null)
                        {
                            proposedValue = proposedPath.CasualDescription;
                        }
                        if (latestPath != null)
                        {
                            latestValue = latestPath.CasualDescription;
                        }
                        collision = new Collision
                        {
                            ModelObject = proposedPath,
                            ModelItemType = ModelItemType.Property,
                            Caption = useCaseCaption + "/Alt path " + (l + 1),
                            Field = "CasualDescription",
                            Proposed = proposedValue,
                            Latest = latestValue
                        };
                        this.collisionRecord.Collisions.Add(collision);

                        proposedValue = null;
                        latestValue = null;
                        if (proposedPath != null)
                        {
                            proposedValue = proposedPath.MergePoint;
                        }
                        if (latestPath != null)
                        {
                            latestValue = latestPath.MergePoint;
                        }
                        collision = new Collision
                        {
                            ModelObject = proposedPath,
                            ModelItemType = ModelItemType.Property,
                            Caption = useCaseCaption + "/Alt path " + (l + 1),
                            Field = "MergePoint",
                            Proposed = proposedValue,
                            Latest = latestValue
                        };
                        this.collisionRecord.Collisions.Add(collision);
                    }
                }
            }

            List<DataLayer.ClassOrType>[] classOrTypes = DataLayer.UCModels.Difference<DataLayer.ClassOrType>(new DataLayer.ClassOrTypes(this.ProposedModel).All(), new DataLayer.ClassOrTypes(this.LatestModel).All());
            // Each class pair gives a kind row and a description row, followed by rows for its
            // attributes and for the associations it is the source of.
            for (int j = 0; j < classOrTypes[0].Count; j++)
            {
                // IsClass is reduced to the text Class/Entity or Primitive Type. Only a change
                // between the two kinds shows differing values in this row.
                Collision collision = new Collision
                {
                    ModelObject = classOrTypes[0][j],
                    ModelItemType = ModelItemType.Class,
                    Caption = "Class or Type: " + ((classOrTypes[0][j] != null) ? classOrTypes[0][j].Name : classOrTypes[1][j].Name),
                    Field = "Class/Type",
                    Proposed = (classOrTypes[0][j] == null) ? null : (classOrTypes[0][j].IsClass ? "Class/Entity" : "Primitive Type"),
                    Latest = (classOrTypes[1][j] == null) ? null : (classOrTypes[1][j].IsClass ? "Class/Entity" : "Primitive Type")
                };
                this.collisionRecord.Collisions.Add(collision);

                collision = new Collision
                {
                    ModelObject = classOrTypes[0][j],
                    ModelItemType = ModelItemType.Property,
                    Caption = "Class or Type: " + ((classOrTypes[0][j] != null) ? classOrTypes[0][j].Name : classOrTypes[1][j].Name),
                    Field = "Description",
                    Proposed = (classOrTypes[0][j] == null) ? null : classOrTypes[0][j].Description,
                    Latest = (classOrTypes[1][j] == null) ? null : classOrTypes[1][j].Description
                };
                this.collisionRecord.Collisions.Add(collision);

                // The class name taken from either side filters both the attribute lookup and the
                // association lookup for this class.
                string className = (classOrTypes[0][j] != null) ? classOrTypes[0][j].Name : classOrTypes[1][j].Name;
                // Attributes are selected per class and ordered by name on both sides before
                // Difference pairs them.
                List<DataLayer.ClassAttribute>[] attributes = DataLayer.UCModels.Difference<DataLayer.ClassAttribute>(new DataLayer.ClassAttributes(this.ProposedModel).Select("Class='" + DataLayer.Utility.QuoteEncode(className) + "'", "Name ASC"), new DataLayer.ClassAttributes(this.LatestModel).Select("Class='" + DataLayer.Utility.QuoteEncode(className) + "'", "Name ASC"));
                for (int k = 0; k < attributes[0].Count; k++)
                {
                    // Each attribute pair yields two rows, its description and its type name, both
                    // captioned as class and attribute joined by a dot, for example Attribute:
                    // Order.Total.
                    Collision attributeCollision = new Collision
                    {
                        ModelObject = attributes[0][k],
                        ModelItemType = ModelItemType.Attribute,
                        Caption = "Attribute: " + className + "." + ((attributes[0][k] != null) ? attributes[0][k].Name : attributes[1][k].Name),
                        Field = "Description",
                        Proposed = (attributes[0][k] == null) ? null : attributes[0][k].Description,
                        Latest = (attributes[1][k] == null) ? null : attributes[1][k].Description
                    };
                    this.collisionRecord.Collisions.Add(attributeCollision);

                    Collision attributeTypeCollision = new Collision
                    {
                        ModelObject = attributes[0][k],
                        ModelItemType = ModelItemType.Property,
                        Caption = "Attribute: " + className + "." + ((attributes[0][k] != null) ? attributes[0][k].Name : attributes[1][k].Name),
                        Field = "Class/Type",
                        Proposed = (attributes[0][k] == null) ? null : attributes[0][k].ClassOrTypeName,
                        Latest = (attributes[1][k] == null) ? null : attributes[1][k].ClassOrTypeName
                    };
                    this.collisionRecord.Collisions.Add(attributeTypeCollision);
                }

                // Associations are selected by their source class, and each pair yields a single
                // row that compares only the label.
                List<DataLayer.Association>[] associations = DataLayer.UCModels.Difference<DataLayer.Association>(new DataLayer.Associations(this.ProposedModel).Select("Source='" + DataLayer.Utility.QuoteEncode(className) + "'", "Source ASC"), new DataLayer.Associations(this.LatestModel).Select("Source='" + DataLayer.Utility.QuoteEncode(className) + "'", "Source ASC"));
                for (int k = 0; k < associations[0].Count; k++)
                {
                    // The caption joins the source class, label and target name with spaces. The
                    // label and target are taken from the proposed association when present and
                    // from the latest otherwise.
                    Collision associationCollision = new Collision
                    {
                        ModelObject = associations[0][k],
                        ModelItemType = ModelItemType.Association,
                        Caption = "Association: " + className + " " + ((associations[0][k] != null) ? associations[0][k].Label : associations[1][k].Label) + " " + ((associations[0][k] != null) ? associations[0][k].TargetName : associations[1][k].TargetName),
                        Field = "Label",
                        Proposed = (associations[0][k] == null) ? null : associations[0][k].Label,
                        Latest = (associations[1][k] == null) ? null : associations[1][k].Label
                    };
                    this.collisionRecord.Collisions.Add(associationCollision);
                }
            }

            // Compare the nonfunctional requirements
            List<DataLayer.NFRequirement>[] nFRequirements = DataLayer.UCModels.Difference<DataLayer.NFRequirement>(new DataLayer.NFRequirements(this.ProposedModel).All(), new DataLayer.NFRequirements(this.LatestModel).All());
            // Each requirement pair gives a Title row and a Description row. Both captions use the
            // proposed title when it exists, so a changed title shows the proposed wording in the
            // caption.
            for (int l = 0; l < nFRequirements[0].Count; l++)
            {
                Collision collision = new Collision
                {
                    ModelObject = nFRequirements[0][l],
                    ModelItemType = ModelItemType.NFRequirement,
                    Caption = "NF Requirement: " + ((nFRequirements[0][l] != null) ? nFRequirements[0][l].Title : nFRequirements[1][l].Title),
                    Field = "Title",
                    Proposed = (nFRequirements[0][l] == null) ? null : nFRequirements[0][l].Title,
                    Latest = (nFRequirements[1][l] == null) ? null : nFRequirements[1][l].Title
                };
                this.collisionRecord.Collisions.Add(collision);

                Collision descriptionCollision = new Collision
                {
                    ModelObject = nFRequirements[0][l],
                    ModelItemType = ModelItemType.Property,
                    Caption = "NF Requirement: " + ((nFRequirements[0][l] != null) ? nFRequirements[0][l].Title : nFRequirements[1][l].Title),
                    Field = "Description",
                    Proposed = (nFRequirements[0][l] == null) ? null : nFRequirements[0][l].Description,
                    Latest = (nFRequirements[1][l] == null) ? null : nFRequirements[1][l].Description
                };
                this.collisionRecord.Collisions.Add(descriptionCollision);
            }

            // Compare the glossary
            List<DataLayer.GlossaryEntry>[] entries = DataLayer.UCModels.Difference<DataLayer.GlossaryEntry>(new DataLayer.GlossaryEntries(this.ProposedModel).All(), new DataLayer.GlossaryEntries(this.LatestModel).All());
            // Glossary entries are captioned by their term and compare only their description.
            for (int l = 0; l < entries[0].Count; l++)
            {
                Collision collision = new Collision();
                collision.ModelObject = entries[0][l];
                collision.ModelItemType = ModelItemType.GlossaryEntry;
                collision.Caption = "Glossary: " + ((entries[0][l] != null) ? entries[0][l].Term : entries[1][l].Term);
                collision.Field = "Description";
                collision.Proposed = (entries[0][l] == null) ? null : entries[0][l].Description;
                collision.Latest = (entries[1][l] == null) ? null : entries[1][l].Description;
                this.collisionRecord.Collisions.Add(collision);
            }

            // Rendering happens once, after every Collision has been added to the record.
            this.PopulateGrid();
        }
        /// <summary>
        /// Joins requirements as ID (Title) separated by commas. For example, IDs 1 and 2 titled
        /// Speed and Uptime give 1 (Speed), 2 (Uptime). Returns null for a null or empty list, so
        /// the grid shows the not-in-model placeholder.
        /// </summary>
        private string CommaListNFRs(List<DataLayer.NFRequirement> list)
        {
            if ((list == null) || (list.Count == 0))
            {
                return null;
            }
            // The first element is written without a separator and the loop starts at 1, so the
            // result never begins or ends with a comma.
            string str = string.Format("{0} ({1})", list[0].ID, list[0].Title);
            for (int i = 1; i < list.Count; i++)
            {
                str = str + string.Format(", {0} ({1})", list[i].ID, list[i].Title);
            }
            return str;
        }
        /// <summary>
        /// Uses the same joining scheme with names only, for example Clerk, Manager. Null or empty
        /// input gives null.
        /// </summary>
        private string CommaListActors(List<DataLayer.Actor> list)
        {
            if ((list == null) || (list.Count == 0))
            {
                return null;
            }
            string str = list[0].Name;
            for (int i = 1; i < list.Count; i++)
            {
                str = str + ", " + list[i].Name;
            }
            return str;
        }
        /// <summary>
        /// Adds one grid row for a Collision, or none when Differences only is checked and the
        /// Collision does not collide. Whether it collides is decided by the Collision's own
        /// Collide property.
        /// </summary>
        private void AddRowToGrid(Collision c)
        {
            if ((this.showOnlyDifferencesToolStripMenuItem.CheckState == CheckState.Checked) && !c.Collide)
            {
                return;
            }
            string proposed;
            // Null on either side means the item is absent from that model. It is shown as
            // placeholder text rather than as an empty cell, which could be mistaken for an empty
            // value.
            if (c.Proposed == null)
            {
                proposed = "*** Not in model ***";
            }
            else
            {
                proposed = c.Proposed;
            }
            string latest;
            if (c.Latest == null)
            {
                latest = "*** Not in model ***";
            }
            else
            {
                latest = c.Latest;
            }
            // The values are passed in column order: icon, caption, field, proposed, latest. The
            // cell indices below depend on this order matching the columns set up in
            // InitializeComponent.
            int index = this.dgvCollisions.Rows.Add(new object[] { this.collisionRecord.ImageFor(c), c.Caption, c.Field, proposed, latest });
            DataGridViewCellCollection cells = this.dgvCollisions.Rows[index].Cells;
            // Missing values get a gray background and a black selection color, so a selected
            // missing cell still stands out from a selected value.
            if (c.Proposed == null)
            {
                cells[3].Style.BackColor = Color.LightGray;
                cells[3].Style.SelectionBackColor = Color.Black;
            }
            if (c.Latest == null)
            {
                cells[4].Style.BackColor = Color.LightGray;
                cells[4].Style.SelectionBackColor = Color.Black;
            }
            // Colliding rows turn the caption and field cells pink. Value cells turn pink only
            // when they hold a value, so a missing side keeps its gray even in a colliding row.
            if (c.Collide)
            {
                cells[1].Style.BackColor = Color.LightPink;
                cells[1].Style.SelectionBackColor = Color.DarkRed;
                cells[2].Style.BackColor = Color.LightPink;
                cells[2].Style.SelectionBackColor = Color.DarkRed;
                if (c.Proposed != null)
                {
                    cells[3].Style.BackColor = Color.LightPink;
                    cells[3].Style.SelectionBackColor = Color.DarkRed;
                }
                if (c.Latest != null)
                {
                    cells[4].Style.BackColor = Color.LightPink;
                    cells[4].Style.SelectionBackColor = Color.DarkRed;
                }
            }
        }

        /// <summary>
        /// Redraws the grid from the current record without recomputing it. Clearing first keeps
        /// rows from piling up across calls.
        /// </summary>
        public void PopulateGrid()
        {
            this.dgvCollisions.Rows.Clear();
            foreach (Collision c in this.collisionRecord.Collisions)
            {
                this.AddRowToGrid(c);
            }
        }

        /// <summary>
        /// CheckOnClick flips the check state when the item is clicked, and AddRowToGrid reads that
        /// state. The handler recomputes the whole comparison rather than only the grid, so any
        /// change made to either model since the last build is picked up as well.
        /// </summary>
        private void showOnlyDifferencesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.SetCollisionRecords();
        }

        /// <summary>
        /// Hides the form instead of closing it, so the form and its collision record survive for
        /// reuse. The form has no control box, so this menu item is its visible way to dismiss it.
        /// </summary>
        private void closeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.Visible = false;
        }
        /// <summary>
        /// Releases the designer-owned components, the image list and the tooltip, along with the
        /// form itself.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls: a read-only, docked grid with five non-sortable columns whose two
        /// value columns share the remaining width and wrap text, a View menu holding the checkable
        /// Differences only item with an Alt+F shortcut, and a Close item. The window has no
        /// control box, icon or taskbar entry.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            DataGridViewCellStyle defaultCellStyle = new DataGridViewCellStyle();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(FrmCollisionResolver));
            DataGridViewCellStyle latestCellStyle = new DataGridViewCellStyle();
            DataGridViewCellStyle descriptionCellStyle = new DataGridViewCellStyle();
            DataGridViewCellStyle proposedCellStyle = new DataGridViewCellStyle();
            this.dgvCollisions = new DataGridView();
            this.dgvColImage = new DataGridViewImageColumn();
            this.Description = new DataGridViewTextBoxColumn();
            this.colField = new DataGridViewTextBoxColumn();
            this.Proposed = new DataGridViewTextBoxColumn();
            this.Latest = new DataGridViewTextBoxColumn();
            this.menuStrip1 = new MenuStrip();
            this.viewToolStripMenuItem = new ToolStripMenuItem();
            this.showOnlyDifferencesToolStripMenuItem = new ToolStripMenuItem();
            this.closeToolStripMenuItem = new ToolStripMenuItem();
            this.imageList1 = new ImageList(this.components);
            this.ttCollisionResolver = new ToolTip(this.components);
            ((ISupportInitialize)(this.dgvCollisions)).BeginInit();
            this.menuStrip1.SuspendLayout();
            this.SuspendLayout();
            this.dgvCollisions.AllowUserToAddRows = false;
            this.dgvCollisions.AllowUserToDeleteRows = false;
            this.dgvCollisions.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCellsExceptHeaders;
            this.dgvCollisions.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvCollisions.Columns.AddRange(new DataGridViewColumn[] { this.dgvColImage, this.Description, this.colField, this.Proposed, this.Latest });
            defaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            defaultCellStyle.BackColor = SystemColors.Window;
            defaultCellStyle.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            defaultCellStyle.ForeColor = SystemColors.ControlText;
            defaultCellStyle.SelectionBackColor = SystemColors.Highlight;
            defaultCellStyle.SelectionForeColor = SystemColors.HighlightText;
            defaultCellStyle.WrapMode = DataGridViewTriState.True;
            this.dgvCollisions.DefaultCellStyle = defaultCellStyle;
            this.dgvCollisions.Dock = DockStyle.Fill;
            this.dgvCollisions.Location = new Point(0, 24);
            this.dgvCollisions.Name = "dgvCollisions";
            this.dgvCollisions.ReadOnly = true;
            this.dgvCollisions.RowHeadersVisible = false;
            this.dgvCollisions.Size = new Size(721, 240);
            this.dgvCollisions.TabIndex = 0;
            this.ttCollisionResolver.SetToolTip(this.dgvCollisions, resources.GetString("dgvCollisions.ToolTip"));
            this.dgvColImage.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            this.dgvColImage.HeaderText = "";
            this.dgvColImage.MinimumWidth = 74;
            this.dgvColImage.Name = "dgvColImage";
            this.dgvColImage.ReadOnly = true;
            this.dgvColImage.Resizable = DataGridViewTriState.False;
            this.dgvColImage.Width = 74;
            this.Description.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            descriptionCellStyle.WrapMode = DataGridViewTriState.True;
            this.Description.DefaultCellStyle = descriptionCellStyle;
            this.Description.HeaderText = "Item";
            this.Description.Name = "Description";
            this.Description.ReadOnly = true;
            this.Description.SortMode = DataGridViewColumnSortMode.NotSortable;
            this.Description.Width = 33;
            this.colField.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            this.colField.HeaderText = "Field";
            this.colField.Name = "colField";
            this.colField.ReadOnly = true;
            this.colField.SortMode = DataGridViewColumnSortMode.NotSortable;
            this.colField.Width = 35;
            this.Proposed.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            proposedCellStyle.WrapMode = DataGridViewTriState.True;
            this.Proposed.DefaultCellStyle = proposedCellStyle;
            this.Proposed.HeaderText = "My proposed value";
            this.Proposed.Name = "Proposed";
            this.Proposed.ReadOnly = true;
            this.Proposed.SortMode = DataGridViewColumnSortMode.NotSortable;
            this.Latest.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            latestCellStyle.WrapMode = DataGridViewTriState.True;
            this.Latest.DefaultCellStyle = latestCellStyle;
            this.Latest.HeaderText = "Latest value in version control";
            this.Latest.Name = "Latest";
            this.Latest.ReadOnly = true;
            this.Latest.SortMode = DataGridViewColumnSortMode.NotSortable;
            this.menuStrip1.Items.AddRange(new ToolStripItem[] { this.viewToolStripMenuItem, this.closeToolStripMenuItem });
            this.menuStrip1.Location = new Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new Size(721, 24);
            this.menuStrip1.TabIndex = 1;
            this.menuStrip1.Text = "menuStrip1";
            this.viewToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] { this.showOnlyDifferencesToolStripMenuItem });
            this.viewToolStripMenuItem.Name = "viewToolStripMenuItem";
            this.viewToolStripMenuItem.Size = new Size(44, 20);
            this.viewToolStripMenuItem.Text = "&View";
            this.showOnlyDifferencesToolStripMenuItem.CheckOnClick = true;
            this.showOnlyDifferencesToolStripMenuItem.Name = "showOnlyDifferencesToolStripMenuItem";
            this.showOnlyDifferencesToolStripMenuItem.ShortcutKeys = Keys.F | Keys.Alt;
            this.showOnlyDifferencesToolStripMenuItem.Size = new Size(195, 22);
            this.showOnlyDifferencesToolStripMenuItem.Text = "&Differences only";
            this.showOnlyDifferencesToolStripMenuItem.Click += new EventHandler(this.showOnlyDifferencesToolStripMenuItem_Click);
            this.closeToolStripMenuItem.Name = "closeToolStripMenuItem";
            this.closeToolStripMenuItem.Size = new Size(48, 20);
            this.closeToolStripMenuItem.Text = "&Close";
            this.closeToolStripMenuItem.Click += new EventHandler(this.closeToolStripMenuItem_Click);
            this.imageList1.ColorDepth = ColorDepth.Depth8Bit;
            this.imageList1.ImageSize = new Size(16, 16);
            this.imageList1.TransparentColor = Color.Lime;
            this.ttCollisionResolver.IsBalloon = true;
            this.ttCollisionResolver.ShowAlways = true;
            this.AutoScaleDimensions = new SizeF(6f, 13f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(721, 264);
            this.ControlBox = false;
            this.Controls.Add(this.dgvCollisions);
            this.Controls.Add(this.menuStrip1);
            this.MainMenuStrip = this.menuStrip1;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmCollisionResolver";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "View differences: Your model versus latest in version control";
            ((ISupportInitialize)(this.dgvCollisions)).EndInit();
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
