/*
 * SQLite table with a single agreement flag and no primary key.
 */
namespace ZenleFen.DBModels
{
    using SQLite;
    using ZenleFen.Utils;

    [ExcludeFromCodeCoverage]
    [Table(nameof(UserAgreement))]
    public class UserAgreement
    {
        public bool isAgreed { get; set; }

    }
}
