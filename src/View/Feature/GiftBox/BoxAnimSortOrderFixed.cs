/*
 * Raises the sorting order of the box panel and three effect renderers by a fixed base when the
 * object starts. Callers can show or hide the three renderers together.
 */
namespace View.Feature.GiftBox
{
    using UnityEngine;

    public class BoxAnimSortOrderFixed : MonoBehaviour {

        [SerializeField] private UIPanel _boxContainerRoot;
        [SerializeField] private Renderer _renderer1;
        [SerializeField] private Renderer _renderer2;
        [SerializeField] private Renderer _renderer3;

        /// <summary>
        /// Added once in Start to each existing order, so an order of 5 becomes 165.
        /// </summary>
        private int _baseOrder = 160;

        void Start()
        {
            _boxContainerRoot.sortingOrder += _baseOrder;
            _renderer1.sortingOrder += _baseOrder;
            _renderer2.sortingOrder += _baseOrder;
            _renderer3.sortingOrder += _baseOrder;
        }

        public bool LightEffect
        {
            set
            {
                _renderer1.gameObject.SetActive(value);
                _renderer2.gameObject.SetActive(value);
                _renderer3.gameObject.SetActive(value);
            }
        }

    }
}
