/*
 * Gates calls to caller-supplied methods behind a static delegate that throws NoLicenseException
 * at first. Once Legalize swaps it to Legal, Execute just invokes the method. The swap is
 * process-wide and one-way.
 */
namespace DorteNor.Mirror.License
{
    public delegate void Method();

    public class MethodWrapper
    {
        /// <summary>
        /// lisencedMehod delegate
        /// </summary>
        private delegate void LisencedMethod(Method method);

        /// <summary>
        /// method execution function.
        /// </summary>
        /// <param name="method">Method</param>
        public static void Execute(Method method)
        {
            lisencedMethod(method);
        }

        private static void Legal(Method method)
        {
            method();
        }

        private static void Illegal(Method method)
        {
            throw new NoLicenseException();
        }

        internal static void Legalize()
        {
            lisencedMethod = new LisencedMethod(Legal);
        }

        /// <summary>
        /// Starts as Illegal, so every Execute throws until a matching key is checked.
        /// </summary>
        private static LisencedMethod lisencedMethod = new LisencedMethod(Illegal);
    }
}
