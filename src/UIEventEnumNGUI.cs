/// <summary>
/// NGUI event names with none = 0 first, so an unset value names no event.
/// </summary>
public enum UIEventEnumNGUI
{
	none,
	onSubmit,
	onClick,
	onDoubleClick,
	onHover,
	onPress,
	onSelect,
	onScroll,
	onDragStart,
	onDrag,
	onDragOver,
	onDragOut,
	onDragEnd,
	onDrop,
	onKey,
	onTooltip
}
