namespace GarreLix.Documents.Models
{
    /// <summary>
    /// Типы узлов (элементов) документа.
    /// </summary>
    [global::System.Runtime.Serialization.DataContractAttribute(Name="DocSchemaNodeTypes")]
    public enum DocSchemaNodeTypes
    {
        /// <summary>
        /// Неподдерживаемый тип узла.
        /// </summary>
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Unknown = -1,
        /// <summary>
        /// Рубрика, предметная категория.
        /// </summary>
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Category = 0,
        /// <summary>
        /// Описание ресурса.
        /// </summary>
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Article = 1,
        /// <summary>
        /// Краткое содержание, резюме.
        /// </summary>
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Abstract = 2,
        /// <summary>
        /// Глава.
        /// </summary>
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Chapter = 3,
        /// <summary>
        /// Раздел.
        /// </summary>
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Section = 4,
        /// <summary>
        /// Логический раздел.
        /// </summary>
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        LogicSection = 5,
        /// <summary>
        /// Параграф.
        /// </summary>
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Paragraph = 6,
        /// <summary>
        /// Список.
        /// </summary>
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        List = 7,
        /// <summary>
        /// Элемент списка.
        /// </summary>
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        ListItem = 8,
        /// <summary>
        /// Таблица.
        /// </summary>
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Table = 9,
        /// <summary>
        /// Группа строк таблицы.
        /// </summary>
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        TableRowGroup = 10,
        /// <summary>
        /// Строка таблицы.
        /// </summary>
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        TableRow = 11,
        /// <summary>
        /// Ячейка таблицы.
        /// </summary>
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        TableCell = 12,
        /// <summary>
        /// Строчный элемент.
        /// </summary>
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Span = 13,
        /// <summary>
        /// Плавающий элемент.
        /// </summary>
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Floater = 14,
        /// <summary>
        /// Фигура.
        /// </summary>
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Figure = 15,
        /// <summary>
        /// Строчный элемент, содержащий элемент интерфейса.
        /// </summary>
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        InlineUIContainer = 16,
        /// <summary>
        /// Блок, содержащий элемент интерфейса.
        /// </summary>
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        BlockUIContainer = 17,
        /// <summary>
        /// Входящая в текст ссылка.
        /// </summary>
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Hyperlink = 18,
        /// <summary>
        /// Символьная строка.
        /// </summary>
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Run = 19,
        /// <summary>
        /// Колонка таблицы.
        /// </summary>
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        TableColumn = 20,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        IDLogicSection = 21,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        IDParagraph = 22,
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        IDHolder = 23,
        /// <summary>
        /// Перекрестная ссылка.
        /// </summary>
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Reference = 24,
        /// <summary>
        /// Содержимое абзаца.
        /// </summary>
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        ParagraphContent = 25,
        /// <summary>
        /// Авторы.
        /// </summary>
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Authors = 100,
        /// <summary>
        /// Аффилиации
        /// </summary>
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Affiliates = 101,
        /// <summary>
        /// Copyright.
        /// </summary>
        [global::System.Runtime.Serialization.EnumMemberAttribute()]
        Copyright = 102
    }
}
