/*
 * Stores a user as a table row keyed by the string Id. ListaOpstinaID and ListaOpstinaNiz are
 * [Ignore]d, so ListaOpstina is the only one of the three municipality-list members that is
 * stored. ListaOpstinaNiz starts empty, while ListaOpstinaID starts null.
 */
using SQLite;

namespace CalleTia.Model
{
    public class User
    {
        [PrimaryKey]
        public string Id { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Email { get; set; }
        public string PhoneNumber { get; set; }
        public int Status { get; set; }
        public int BrojLogovanja { get; set; }
        public int OpstinaId { get; set; }
        [Ignore]
        public List<int> ListaOpstinaID { get; set; }
        public string ListaOpstina { get; set; }
        [Ignore]
        public List<Opstina> ListaOpstinaNiz { get; set; } = new List<Opstina>();
        public string Username { get; set; }
        public string Password { get; set; }
        public string Token { get; set; }
        public bool IsGuest { get; set; }
        public bool IsLogedIn { get; set; }
    }
}
