/*
 * Builds the bindings for the landslide part of the detailed observation page. Each static method
 * returns a new Binding whose path is resolved against the target's binding context, either as a
 * Landslide property named through nameof or as a dotted path into a Glossary object.
 */
using CalleTia.Model;

namespace CalleTia;

public partial class DetailedObservationTabbedPage : ContentPage
{
	/// <summary>
	/// nameof makes the compiler check the property name, so renaming the Landslide property keeps
	/// this path in step.
	/// </summary>
	static BindingBase VisibleScarpBinding() =>
		new Binding(nameof(Landslide.VisibleScarp));

	/// <summary>
	/// The compiler does not check string paths. The index is zero-based, so options[9] reads the
	/// term of the tenth entry.
	/// </summary>
	static BindingBase OtherProcessesTermBinding() =>
		new Binding("Glossary.d_quantit_processes.options[9].term");

	static BindingBase MainScarpHeightBinding() =>
		new Binding(nameof(Landslide.MainScarpHeight));

	static BindingBase GlossaryFrequencyBinding() =>
		new Binding("Glossary.frequency");

	static BindingBase FrequencyStringBinding() =>
		new Binding(nameof(Landslide.FrequencyString));

	static BindingBase GlossaryLandslideTriggerBinding() =>
		new Binding("Glossary.landliside_trigger");

	static BindingBase LandslideTriggerStringBinding() =>
		new Binding(nameof(Landslide.LandslideTriggerString));

	static BindingBase GlossaryActivityBinding() =>
		new Binding("Glossary.activity");

	static BindingBase ActivityStringBinding() =>
		new Binding(nameof(Landslide.ActivityString));

	/// <summary>
	/// Entries 20 and 21 of the same options list supply the labels for the remedial date and the
	/// remedial cost.
	/// </summary>
	static BindingBase RemedialWorksDoneAndDateTermBinding() =>
		new Binding("Glossary.d_quantit_traf_infra.options[20].term");

	static BindingBase RemedDateBinding() =>
		new Binding(nameof(Landslide.RemedDate));

	static BindingBase RemedialWorksDoneAndDateCostTermBinding() =>
		new Binding("Glossary.d_quantit_traf_infra.options[21].term");

	static BindingBase RemedCostBinding() =>
		new Binding(nameof(Landslide.RemedCost));
}
