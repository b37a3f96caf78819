    /// <summary>
    /// Base of the controllers the center stores; both hooks do nothing unless a subclass overrides
    /// them.
    /// </summary>
    public class CSVModelControllerBase
    {

        public CSVModelControllerBase()
        {
            
        }

        public virtual void InitController()
        {
         
        }



        public virtual void ResetController()
        {
        }


    }
