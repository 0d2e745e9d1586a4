/*
 * Stores whole pounds and computes kilograms when read; for example, 150 lbs gives 68 kg.
 */
namespace Vellalor.digiTICKET.Decoding.Person
{
    class Weight : IDecodedWeight
    {
        const double KG_PER_POUND = 0.453592;
        const double POUND_PER_KG = 2.20462;

        public int Kg
        {
            get { return (int)System.Math.Round(Lbs * KG_PER_POUND); }
        }

        public int Lbs { get; set; }
    }
}
