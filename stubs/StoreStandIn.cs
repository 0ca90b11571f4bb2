// Store plug-in stand-in (not a real store, no billing): it answers every purchase and every
// restore as not paid, through the booster transforms the scripts read (x above 0.5 paid, below
// -0.5 failed). Only a test's own call to AnswerPaid makes it answer paid.
using System;

namespace UnityEngine
{
    public class StoreStandIn : MonoBehaviour
    {
        /// <summary>The button whose name is the product id asked for.</summary>
        public Transform productButton;
        /// <summary>Booster i answers for productIds[i].</summary>
        public string[] productIds = new string[0];
        public Transform[] boosters = new Transform[0];
        /// <summary>Read from the scripts' signals by the host.</summary>
        public Func<bool> purchasing = () => false;
        public Func<bool> restoring = () => false;
        [NonSerialized] bool paid;
        [NonSerialized] bool answeredPurchase, answeredRestore;

        public void AnswerPaid() { paid = true; }

        public void Update()
        {
            if (purchasing() && !answeredPurchase)
            {
                answeredPurchase = true;
                int i = Array.IndexOf(productIds, productButton.name);
                if (i >= 0) Answer(boosters[i]);
            }
            else if (!purchasing()) answeredPurchase = false;
            // Nothing was ever bought here, so a restore reports a failure on the first booster.
            if (restoring() && !answeredRestore && boosters.Length > 0)
            {
                answeredRestore = true;
                Answer(boosters[0]);
            }
            else if (!restoring()) answeredRestore = false;
        }

        void Answer(Transform booster)
        {
            Vector3 p = booster.position;
            p.x = paid ? 1f : -1f;
            booster.position = p;
        }
    }

    // Cloud-save plug-in stand-in (no cloud service): keeps the uploaded text in a local file
    // (UNITY_CLOUDSAVE, else cloud.save in the working folder) and answers a request by writing
    // that text into the mailbox text mesh.
    public class CloudSaveStandIn : MonoBehaviour
    {
        public TextMesh mailbox;
        public static string FilePath { get { return Environment.GetEnvironmentVariable("UNITY_CLOUDSAVE") ?? "cloud.save"; } }

        public void uploadCloudData(string data) { System.IO.File.WriteAllText(FilePath, data); }

        public void grabCloudData()
        {
            if (System.IO.File.Exists(FilePath)) mailbox.text = System.IO.File.ReadAllText(FilePath);
        }
    }
}
