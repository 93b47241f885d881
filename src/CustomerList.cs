/*
 * Holds a serialized list of customer packs. FindCustomer returns the first pack whose name
 * matches case-insensitively, or null when none match.
 */
using UnityEngine;


using System.Collections.Generic;

[CreateAssetMenu(fileName ="Customer List",menuName="Gameplay/Customers/CustomerList")]
public class CustomerList : ScriptableObject
{
	[SerializeField]
	List<CustomerDatabase.CustomerPack> customerDatas;
	public List<CustomerDatabase.CustomerPack> CustomerDatas
	{
		get
		{
			return customerDatas;
		}
	}


    public CustomerDatabase.CustomerPack FindCustomer(string name)
    {
        return CustomerDatas.Find(x => x.GetName().ToLower() == name.ToLower());
    }


}
