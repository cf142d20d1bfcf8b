/*
 * Gathers named strings and option sets into one Glossary object, which hazard records and
 * ItemObservation carry in memory only. Each OptionList names a domain and holds OptionListElement
 * entries. Each entry pairs an integer id with its label, term, ordering number and description.
 * Plain string members sit beside the option sets and hold single texts, such as the error
 * messages.
 */
namespace CalleTia.Model
{
    public class Glossary
    {
        /// <summary>
        /// No member carries JsonProperty, so when Newtonsoft reads a glossary it matches JSON keys
        /// to these snake_case names directly, ignoring case. A key that is absent leaves its
        /// member null.
        /// </summary>
        public string process_type { get; set; }

        // drop-down d_quantit_processes
        public OptionList d_quantit_processes { get; set; }

        // drop-down ds_activity
        public OptionList ds_activity { get; set; }

        // drop-down ds_freq
        public OptionList ds_freq { get; set; }

        // drop-down d_quantit_traf_infra
        public OptionList d_quantit_traf_infra { get; set; }

        public string frequency { get; set; }

        public string pro_status { get; set; }

        // drop-down ds_pro_status
        public OptionList ds_pro_status { get; set; }

        // dm_menu
        public OptionList dm_menu { get; set; }

        // dm_account
        public OptionList dm_account { get; set; }

        public string activity { get; set; }

        // dm_global
        public OptionList dm_global { get; set; }

        public string lsg { get; set; }

        // lbls_legend
        public OptionList lbls_legend { get; set; }

        // drop-down ds_yes_no
        public OptionList ds_yes_no { get; set; }

        // btns
        public OptionList btns { get; set; }

        public string flashflood_trigger { get; set; }

        // dm_trig_fflood
        public OptionList dm_trig_fflood { get; set; }

        public string landliside_trigger { get; set; }

        // dm_trig_lslide
        public OptionList dm_trig_lslide { get; set; }

        public string rockfall_trigger { get; set; }

        // dm_trig_rfall
        public OptionList dm_trig_rfall { get; set; }

        public string flood_trigger { get; set; }

        // dm_trig_flood
        public OptionList dm_trig_flood { get; set; }

        public string road_function { get; set; }

        // drop-down ds_road_function
        public OptionList ds_road_function { get; set; }

        public string traffic_interruption { get; set; }

        // drop-down ds_traf_intrpt
        public OptionList ds_traf_intrpt { get; set; }

        public string traffic_flow { get; set; }

        // drop-down ds_traf_flow
        public OptionList ds_traf_flow { get; set; }

        public string affected_road { get; set; }

        // dm_affected_road
        public OptionList dm_affected_road { get; set; }

        public string surface_course { get; set; }

        // drop-down ds_surface_course
        public OptionList ds_surface_course { get; set; }

        // lbls
        public OptionList lbls { get; set; }

        // err_msg_field_required
        public string err_msg_field_required { get; set; }

        // err_msg_at_least_one_option_required
        public string err_msg_at_least_one_option_required { get; set; }

        // err_msg_singlechoice
        public string err_msg_singlechoice { get; set; }

        // dm_other
        public OptionList dm_other { get; set; }

        /// <summary>
        /// These five strings are single texts with no option list attached.
        /// </summary>
        public string current_location { get; set; }
        public string current_date { get; set; }
        public string location_municipality { get; set; }
        public string location_user { get; set; }
        public string location_name { get; set; }

        public OptionList lbls_links_sublinks { get; set; }
    }


    /// <summary>
    /// Each OptionList member of Glossary is one such list. The domain string names the list
    /// separately from the member that holds it.
    /// </summary>
    public class OptionList
    {
        public string domain { get; set; }
        /// <summary>
        /// options has no initializer, so it is null until assigned or filled from data, not an
        /// empty list.
        /// </summary>
        public List<OptionListElement> options { get; set; }
    }

    public class OptionListElement
    {
        public int id { get; set; }
        public string label { get; set; }
        public string term { get; set; }
        /// <summary>
        /// ord_no is a separate ordering number, so ordering entries by ord_no can differ from
        /// ordering them by id.
        /// </summary>
        public int ord_no { get; set; }
        public string description { get; set; }
    }
}
