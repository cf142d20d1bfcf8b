/*
 * Holds named texts, one string per member, with no option lists and no attributes. When
 * Newtonsoft reads it, keys are matched to these snake_case names ignoring case. Any key that is
 * missing leaves its member null.
 */
namespace CalleTia.Model
{
    public class GlossaryAuth
    {
        public string welcome { get; set; }
        public string sign_in_continue { get; set; }

        public string username_required { get; set; }

        public string password_required { get; set; }

        public string forgot_password_q { get; set; }

        public string sign_in { get; set; }

        public string new_user_q { get; set; }

        public string register { get; set; }
        public string wrong_user { get; set; }

        public string not_exists { get; set; }

        public string pass_incorrect { get; set; }

        public string account { get; set; }

        public string not_active { get; set; }

        public string error_403 { get; set; }
        public string new_user { get; set; }

        public string first_name { get; set; }

        public string first_name_required { get; set; }

        public string last_name { get; set; }

        public string last_name_required { get; set; }
        public string local_self_government { get; set; }

        /// <summary>
        /// Some members, like this one, use the compact {get;set;} form, which declares the same
        /// auto-property as the others.
        /// </summary>
        public string municipality_required {get;set;}

        public string email { get; set; }

        public string email_required { get; set; }

        public string phone_no { get; set; }

        public string username { get;set; }

        public string password { get; set; }

        public string register_success { get; set; }

        public string already_exists { get; set; }

        public string error_405 { get; set; }

        public string registration {get;set;}

        public string email_wrong_format { get; set; }

        public string pass_wrong_format { get; set; }

        public string request_pass_reset { get; set; }

        public string forgot_password { get; set; }

        public string forgot_password_message { get; set; }

        public string choose_one { get;set; }

        /// <summary>
        /// or is a contextual keyword only inside patterns, so it works here as an ordinary
        /// property name.
        /// </summary>
        public string or { get; set; }
    }
}
