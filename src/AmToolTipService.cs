/*
 * Builds tooltips from ribbon menu macros. GetToolTip looks up a macro by id, sets the tooltip
 * data's title to the macro's name and asks ToolTipUtil for a tooltip object. Each static property
 * passes one fixed id, so callers need only a property name. The properties are grouped by
 * feature: dimension editing, chamfer, fillet, the symbol commands, note editing and rectangle.
 * The class keeps no state and caches nothing itself.
 */
using System;
using Autodesk.AutoCAD.Windows;
using Autodesk.AutoCAD.Internal.Windows;
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCADM.Ribbon
{
    public class AmToolTipService
    {
        /// <summary>
        /// Returns null when the id is null or empty, when RibbonServices finds no macro, or when
        /// the macro has no tooltip data. Otherwise it writes the macro's Name into Title on the
        /// data from ToolTipData before building, so the title follows the macro name rather than
        /// any title stored in that data.
        /// </summary>
        public static object GetToolTip(string macroId)
        {
            if (!string.IsNullOrEmpty(macroId))
            {
                RibbonMenuMacro macro = RibbonServices.GetMenuMacro(macroId);
                if (macro != null)
                {
                    CommandToolTipData toolTip = macro.ToolTipData ;
                    if (toolTip != null)
                    {
                        toolTip.Title = macro.Name;
                        return ToolTipUtil.CreateToolTip(toolTip);
                    }
                }

            }
            return null;
        }

		/// <summary>
		/// Every property below reads afresh on each access. If its id has no macro, or the macro
		/// has no tooltip data, the read yields null and the control gets no tooltip.
		/// </summary>
		public static Object PredefinedTextToolTip
		{
             // For AmDimension
			 get { return GetToolTip("amid_pdct_predefined"); }
		}

		public static Object CopyFromToolTip
		{
             // For AmDimension
			 get { return GetToolTip("amid_pdct_copy_from"); }
		}

		public static Object ApplyToToolTip
		{
             // For AmDimension
			 get { return GetToolTip("amid_pdct_apply_to"); }
		}
		public static Object IPEReferenceToolTip
		{
             // For AmDimension
			 get { return GetToolTip("amid_pdct_reference"); }
		}

		/// <summary>
		/// The id is passed exactly as written, so the menu macro must carry the same id for the
		/// lookup to succeed.
		/// </summary>
		public static Object IPETheoreticalToolTip
		{
             // For AmDimension
			 get { return GetToolTip("amid_pdct_theoritically_exact"); }
		}

		public static Object IPEInspectionToolTip
		{
             // For AmDimension
			 get { return GetToolTip("amid_pdct_inspection"); }
		}

		public static Object IPEUnderlineToolTip
		{
             // For AmDimension
			 get { return GetToolTip("amid_pdct_not_to_scale"); }
		}

		public static Object RoundInspectionToolTip
		{
             // For AmDimension
			 get { return GetToolTip("amid_pdct_inspection_round_frame"); }
		}

		public static Object AngularInspectionToolTip
		{
             // For AmDimension
			 get { return GetToolTip("amid_pdct_inspection_angular_frame"); }
		}

		public static Object NoFrameInspectionToolTip
		{
             // For AmDimension
			 get { return GetToolTip("amid_pdct_inspection_no_frame"); }
		}

		public static Object InspectionLabelCheckToolTip
		{
             // For AmDimension
			 get { return GetToolTip("amid_pdct_inspection_label"); }
		}

		/// <summary>
		/// The check box and the edit box use separate ids, the second with a _value ending, so
		/// each can show its own tooltip text.
		/// </summary>
		public static Object InspectionLabelEditBoxToolTip
		{
             // For AmDimension
			 get { return GetToolTip("amid_pdct_inspection_label_value"); }
		}

		public static Object InspectionRateCheckBoxToolTip
		{
             // For AmDimension
			 get { return GetToolTip("amid_pdct_inspection_rate"); }
		}

		public static Object InspectionRateEditBoxToolTip
		{
             // For AmDimension
			 get { return GetToolTip("amid_pdct_inspection_rate_value"); }
		}

		public static Object PrimaryTextToolTip
		{
             // For AmDimension
			 get { return GetToolTip("amid_pdct_primary_text"); }
		}

		public static Object PrimaryPrecisionToolTip
		{
             // For AmDimension
			 get { return GetToolTip("amid_pdct_primary_precision"); }
		}

		public static Object AlternateTextToolTip
		{
             // For AmDimension
			 get { return GetToolTip("amid_pdct_alternate_text"); }
		}

		public static Object AlternatePrecisionToolTip
		{
             // For AmDimension
			 get { return GetToolTip("amid_pdct_alternate_precision"); }
		}

		public static Object PrimaryUnitsToolTip
		{
             // For AmDimension
			 get { return GetToolTip("amid_pdct_primary_units"); }
		}

		public static Object LinearScaleToolTip
		{
             // For AmDimension
			 get { return GetToolTip("amid_pdct_linear_scale"); }
		}

		public static Object RoundOffToolTip
		{
             // For AmDimension
			 get { return GetToolTip("amid_pdct_round_off"); }
		}

		public static Object LineBreakToolTip
		{
             // For AmDimension
			 get { return GetToolTip("amid_pdct_line_break"); }
		}

		/// <summary>
		/// The property name and the id differ: the id decides which macro supplies the text,
		/// whatever the property is called.
		/// </summary>
		public static Object NoneFitTolBtnToolTip
		{
             // For AmDimension
			 get { return GetToolTip("amid_pdct_no_fit_tolerance"); }
		}

		public static Object FitButtonToolTip
		{
             // For AmDimension
			 get { return GetToolTip("amid_pdct_fit"); }
		}

		public static Object ToleranceButtonToolTip
		{
             // For AmDimension
			 get { return GetToolTip("amid_pdct_tolerance"); }
		}

		public static Object FitSymbolToolTip
		{
             // For AmDimension
			 get { return GetToolTip("amid_pdct_fit_symbol"); }
		}

		public static Object FitSymbolShaftToolTip
		{
             // For AmDimension
			 get { return GetToolTip("amid_pdct_fit_symbol_shaft"); }
		}

		public static Object FitRepresentationToolTip
		{
             // For AmDimension
			 get { return GetToolTip("amid_pdct_fit_representation"); }
		}

		public static Object UpperTolValueToolTip
		{
             // For AmDimension
			 get { return GetToolTip("amid_pdct_upper_tolerance_value"); }
		}

		public static Object LowerTolValueToolTip
		{
             // For AmDimension
			 get { return GetToolTip("amid_pdct_lower_tolerance_value"); }
		}

		public static Object TolRepresentationToolTip
		{
             // For AmDimension
			 get { return GetToolTip("amid_pdct_tolerance_representation"); }
		}

		public static Object PrimaryTolPrecisionToolTip
		{
             // For AmDimension
			 get { return GetToolTip("amid_pdct_primary_tolerance_precision"); }
		}

		public static Object AltTolPrecisionToolTip
		{
             // For AmDimension
			 get { return GetToolTip("amid_pdct_alternate_tolerance_precision"); }
		}

		public static Object HomeTextToolTip
		{
             // For AmDimension
			 get { return GetToolTip("amid_pdct_home_text"); }
		}

		public static Object RotateTextToolTip
		{
             // For AmDimension
			 get { return GetToolTip("amid_pdct_rotate_text"); }
		}

		public static Object SymmetryToolTip
		{
             // For AmDimension
			 get { return GetToolTip("amid_pdct_symmetry"); }
		}

		public static Object ObliqueAngleToolTip
		{
             // For AmDimension
			 get { return GetToolTip("amid_pdct_oblique_angle"); }
		}

		public static Object EditGeometryToolTip
		{
             // For AmDimension
			 get { return GetToolTip("amid_pdct_edit_geometry"); }
		}

		/// <summary>
		/// This id contains a hyphen where most ids use underscores. The lookup matches it
		/// verbatim.
		/// </summary>
		public static Object TextArrowFitToolTip
		{
             // For AmDimension
			 get { return GetToolTip("amid_pdct_text-arrow_fit"); }
		}

		public static Object TextMovementToolTip
		{
             // For AmDimension
			 get { return GetToolTip("amid_pdct_text_movement"); }
		}

		public static Object ArrowInsideToolTip
		{
             // For AmDimension
			 get { return GetToolTip("amid_pdct_arrow_inside"); }
		}

		public static Object LandingLineToolTip
		{
             // For AmDimension
			 get { return GetToolTip("amid_pdct_landing_line"); }
		}

		public static Object EditDimensionToolTip
		{
             // For AmDimension
			 get { return GetToolTip("amid_pdct_edit_dimension"); }
		}

		public static Object CloseEditorToolTip
		{
             // For AmDimension
			 get { return GetToolTip("amid_pdct_close_editor"); }
		}

		/// <summary>
		/// The chamfer properties have no ToolTip suffix in their names, yet return the same
		/// tooltip objects as the rest.
		/// </summary>
		public static Object ChamferDistanceMode
		{
			// For Chamfer2D
			get { return GetToolTip("amid_amcham2d_distance_mode"); }
		}

		public static Object ChamferAngleMode
		{
			// For Chamfer2D
			get { return GetToolTip("amid_amcham2d_angle_mode"); }
		}

		public static Object FirstChamfer
		{
			// For Chamfer2D
			get { return GetToolTip("amid_amcham2d_first_chamfer"); }
		}

		public static Object SecondChamfer
		{
			// For Chamfer2D
			get { return GetToolTip("amid_amcham2d_second_chamfer"); }
		}

		public static Object ChamferAngle
		{
			// For Chamfer2D
			get { return GetToolTip("amid_amcham2d_chamfer_angle"); }
		}

		/// <summary>
		/// Each pick action has its own id, separate from the value field it sits beside, so the
		/// two tooltips are looked up independently.
		/// </summary>
		public static Object FirstChamferPick
		{
			// For Chamfer2D
			get { return GetToolTip("amid_amcham2d_first_chamfer_pick"); }
		}

		public static Object SecondChamferPick
		{
			// For Chamfer2D
			get { return GetToolTip("amid_amcham2d_second_chamfer_pick"); }
		}

		public static Object ChamferAnglePick
		{
			// For Chamfer2D
			get { return GetToolTip("amid_amcham2d_chamfer_angle_pick"); }
		}

		public static Object ChamferTrimGeometry
		{
			// For Chamfer2D
			get { return GetToolTip("amid_amcham2d_trim_geometry"); }
		}

		public static Object ChamferInsertDimension
		{
			// For Chamfer2D
			get { return GetToolTip("amid_amcham2d_insert_dimension"); }
		}

		public static Object DimensionRepresentation
		{
			// For Chamfer2D
			get { return GetToolTip("amid_amcham2d_dimension_representation"); }
		}


	    /// <summary>
	    /// The fillet properties follow the chamfer pattern: the value field and its pick action
	    /// use separate ids.
	    /// </summary>
	    public static Object FilletSize
	    {
		    // For Fillet2D
		    get { return GetToolTip("amid_amfillet2d_fillet_size"); }
	    }

	    public static Object FilletSizePick
	    {
		    // For Fillet2D
		    get { return GetToolTip("amid_amfillet2d_fillet_size_pick"); }
	    }

	    public static Object FilletTrimGeometry
	    {
		    // For Fillet2D
		    get { return GetToolTip("amid_amfillet2d_trim_geometry"); }
	    }

	    public static Object FilletInsertDimension
	    {
		    // For Fillet2D
		    get { return GetToolTip("amid_amfillet2d_insert_dimension"); }
	    }


        /// <summary>
        /// Command-level tooltips for the symbol commands use the base ids without a suffix, while
        /// the editor controls use the longer ids below.
        /// </summary>
        public static Object AmNoteToolTip
        {
            get { return GetToolTip("amid_amnote"); }
        }
        public static Object AmSurfSymToolTip
        {
            get { return GetToolTip("amid_amsurfsym"); }
        }
        public static Object AmWeldSymToolTip
        {
            get { return GetToolTip("amid_amweldsym"); }
        }
        public static Object AmFCFrameToolTip
        {
            get { return GetToolTip("amid_amfcframe"); }
        }
        public static Object AmEdgeSymToolTip
        {
            get { return GetToolTip("amid_amedgesym"); }
        }

        #region AmNote
		public static Object AmNoteTemplates
		{
			// For AmNote
			get { return GetToolTip("amid_amnote_templates"); }
		}

		public static Object AmNoteInsertSymbol
		{
			// For AmNote
			get { return GetToolTip("amid_amnote_insert_symbol"); }
		}

		/// <summary>
		/// The property name speaks of a formula but the id is amid_amnote_variables, and the id
		/// alone chooses the macro.
		/// </summary>
		public static Object AmNoteInsertFormula
		{
			// For AmNote
			get { return GetToolTip("amid_amnote_variables"); }
		}

		public static Object AmNoteDisplayMode
		{
			// For AmNote
			get { return GetToolTip("amid_amnote_display_mode"); }
		}

		public static Object AmNoteReferenceLineToolTip
		{
			// For AmNote
			get { return GetToolTip("amid_amnote_reference_line"); }
		}

		public static Object AmNoteFlipSymbolToolTip
		{
			// For AmNote
			get { return GetToolTip("amid_amnote_flip_symbol"); }
		}

		public static Object AmNoteAddLeaderToolTip
		{
			// For AmNote
			get { return GetToolTip("amid_amnote_add_leader"); }
		}

		public static Object AmNoteArrowHeadToolTip
		{
			// For AmNote
			get { return GetToolTip("amid_amnote_arrow_head"); }
		}

		public static Object AmNoteRemoveLeaderToolTip
		{
			// For AmNote
			get { return GetToolTip("amid_amnote_remove_leader"); }
		}

		public static Object AmNoteAttachToolTip
		{
			// For AmNote
			get { return GetToolTip("amid_amnote_attach"); }
		}

		public static Object AmNoteDetachToolTip
		{
			// For AmNote
			get { return GetToolTip("amid_amnote_detach"); }
		}

		public static Object AmNoteAdjustToolTip
		{
			// For AmNote
			get { return GetToolTip("amid_amnote_adjust"); }
		}

		public static Object AmNoteAddSubSymbolToolTip
		{
			// For AmNote
			get { return GetToolTip("amid_amnote_add_subsymbol"); }
		}

		public static Object AmNoteRemoveSubSymbolToolTip
		{
			// For AmNote
			get { return GetToolTip("amid_amnote_remove_subsymbol"); }
		}

		public static Object AmNotePrevSubSymbolToolTip
		{
			// For AmNote
			get { return GetToolTip("amid_amnote_prev_subsymbol"); }
		}

		public static Object AmNoteNextSubSymbolToolTip
		{
			// For AmNote
			get { return GetToolTip("amid_amnote_next_subsymbol"); }
		}

		public static Object AmNoteTextJustificationToolTip
		{
			// For AmNote
			get { return GetToolTip("amid_amnote_text_justification"); }
		}

		public static Object AmNoteLeaderJustificationToolTip
		{
			// For AmNote
			get { return GetToolTip("amid_amnote_leader_justification"); }
		}

		public static Object AmNoteFontTooltip
		{
			// For AmNote
			get { return GetToolTip("amid_amnote_font"); }
		}

		public static Object AmNoteTextHeightTooltip
		{
			// For AmNote
			get { return GetToolTip("amid_amnote_text_height"); }
		}

		public static Object AmNoteTextColorTooltip
		{
			// For AmNote
			get { return GetToolTip("amid_amnote_color"); }
		}

		public static Object AmNoteTextUnderlineTooltip
		{
			// For AmNote
			get { return GetToolTip("amid_amnote_underline"); }
		}

		public static Object AmNoteTextOverlineTooltip
		{
			// For AmNote
			get { return GetToolTip("amid_amnote_overline"); }
		}

		public static Object AmNoteTextStackTooltip
		{
			// For AmNote
			get { return GetToolTip("amid_amnote_stack"); }
		}

		public static Object AmNoteTextAlignmentTooltip
		{
			// For AmNote
			get { return GetToolTip("amid_amnote_text_alignment"); }
		}

		public static Object AmNoteTextTrackingTooltip
		{
			// For AmNote
			get { return GetToolTip("amid_amnote_tracking_factor"); }
		}

		public static Object AmNoteTextWidthFactorTooltip
		{
			// For AmNote
			get { return GetToolTip("amid_amnote_text_width"); }
		}

		public static Object AmNoteDimStyleTooltip
		{
			// For AmNote
			get { return GetToolTip("amid_amnote_dim_style"); }
		}

		public static Object AmNotePrecisionTooltip
		{
			// For AmNote
			get { return GetToolTip("amid_amnote_precision"); }
		}

		public static Object AmNoteScaledHeightTooltip
		{
			// For AmNote
			get { return GetToolTip("amid_amnote_scaled_height"); }
		}

		/// <summary>
		/// Like every property here, this rebuilds its tooltip on each read through GetToolTip.
		/// </summary>
		public static Object AmNoteCloseToolTip
		{
			// For AmNote
			get { return GetToolTip("amid_amnote_close"); }
		}

		#endregion AmNote

		#region AmRectangle
		/// <summary>
		/// A single command-level tooltip, looked up by the amid_amrectang id.
		/// </summary>
		public static Object AmRectangleSymToolTip
		{
			get { return GetToolTip("amid_amrectang"); }
		}

		#endregion AmRectangle
    }
}
