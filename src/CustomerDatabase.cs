/*
 * Hands out customers by cycling through packs. OnEnable merges the free and purchasable pack
 * lists, shuffles them and picks a random available pack as the start. Each GetRandomCustomerData
 * call draws a random customer from the current pack, then advances to the next available pack,
 * wrapping around. A pack is available when it is free or is marked purchased in PlayerPrefsX
 * under its name.
 */
using System.Collections.Generic;
using UnityEngine;
using Random = System.Random;
using Object = UnityEngine.Object;

[CreateAssetMenu(fileName = "Customer Database", menuName = "Gameplay/Customers/CustomerDatabase", order = 51)]
public class CustomerDatabase : ScriptableObject
{
    [System.Serializable]
    public class CustomerPack
    {
        [SerializeField]
        string name;
        [SerializeField] bool isFree = true;
        [SerializeField]
        List<CustomerData> customerDatas;
        [SerializeField]
        Sprite icon;

        string prefKey {
            get {
                return "customerPurchase_" + name;
            }
        }
        bool isPurchased { get => PlayerPrefsX.GetBool(prefKey); set => PlayerPrefsX.SetBool(prefKey, value); }

        public CustomerData GetRandom() {
            return customerDatas[UnityEngine.Random.Range(0, customerDatas.Count)];
        }

        public string GetName() {
            return name;
        }

        public CustomerData GetData(int index = 0) {
            if (index >= customerDatas.Count) {
                // An index past the end is clamped to the last customer.
                index = customerDatas.Count - 1;
            }
            return customerDatas[index];
        }

        public Sprite GetIcon() {
            return icon;
        }

        public void Purchased() {
            isPurchased = true;
        }

        public bool IsAvailable {
            get {
                Debug.Log(">>> isAvailable " + (isFree || isPurchased) + "  isPurchased "+ isPurchased + "  " + GetName());
                return isFree || isPurchased;
            }
        }
    }
    [SerializeField]
    CustomerList customerList_free;
    [SerializeField]
    CustomerList customerList_purchasable;

    [System.NonSerialized] 
    List<CustomerPack> customerDatas;
    [System.NonSerialized]
    int currentIndex;

    void OnEnable()
    {
        customerDatas = new List<CustomerPack>(customerList_free.CustomerDatas.Count + customerList_purchasable.CustomerDatas.Count);
        customerDatas.AddRange(customerList_free.CustomerDatas);
        customerDatas.AddRange(customerList_purchasable.CustomerDatas);

        customerDatas.Shuffle();


        // Needs at least one available pack; otherwise this loop never ends.
        do {
            currentIndex = UnityEngine.Random.Range(0, customerDatas.Count);
        } while (!customerDatas[currentIndex].IsAvailable);
    }

    public CustomerData GetRandomCustomerData() {
        var packIndex = currentIndex;

        do {
            // Example with four packs, index 1 and pack 2 unavailable: this call returns a
            // customer from pack 1 and leaves the index at 3.
            currentIndex = (currentIndex + 1) % customerDatas.Count;
        } while (!customerDatas[currentIndex].IsAvailable);
        
        return customerDatas[packIndex].GetRandom();
    }
}
