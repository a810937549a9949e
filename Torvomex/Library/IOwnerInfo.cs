/*
 * Declares an owner's contact and address details as thirteen strings, each readable and writable,
 * which OwnerInfo keeps in a configuration file.
 */
namespace Torvomex.Library
{
    public interface IOwnerInfo
    {
        string Building{get;set;}
        string Company{get;set;}
        string ContactName{get;set;}
        string Country{get;set;}
        string CustRefNo{get;set;}
        string EmailAddress{get;set;}
        string FaxNo{get;set;}
        string Postcode{get;set;}
        string Region{get;set;}
        string Street{get;set;}
        string TelephoneNo{get;set;}
        string Town{get;set;}
        string WebAddress{get;set;}
    }
}
