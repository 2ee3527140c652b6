using System;
using System.Collections.Generic;

namespace SoltaRia.AEM.Domain
{
    /// <summary>
    /// Base info about book contant
    /// </summary>
    public interface IBaseBookInfo
    {
        /// <summary>
        /// Список авторов книги
        /// </summary>
        List<BaseAuthorInfo> Authors { get; set; }

        /// <summary>
        /// Список жанров
        /// </summary>
        List<String> Genres { get; set; }

        /// <summary>
        /// Список терм
        /// </summary>
        List<String> Tags { get; set; }

        /// <summary>
        /// Маленькая картинка
        /// </summary>
        byte[] Thumb { get; set; }

        /// <summary>
        /// Адрес задней обложки
        /// </summary>
        string BackImage { get; set; }

        /// <summary>
        /// Тип переплета
        /// </summary>
        string Binding { get; set; }

        /// <summary>
        /// Описание книги
        /// </summary>
        string Description { get; set; }

        /// <summary>
        /// Адрес детальной страницы
        /// </summary>
        string DetailUrl { get; set; }

        /// <summary>
        /// Издание
        /// </summary>
        string Edition { get; set; }

        /// <summary>
        /// Форматированная цена
        /// </summary>
        string FormatedPrice { get; set; }

        /// <summary>
        /// Высота
        /// </summary>
        string Height { get; set; }

        /// <summary>
        /// ISBN10
        /// </summary>
        string ISBN10 { get; set; }

        /// <summary>
        /// ISBN13
        /// </summary>
        string ISBN13 { get; set; }

        /// <summary>
        /// Язык
        /// </summary>
        string Language { get; set; }

        /// <summary>
        /// Большая картинка
        /// </summary>
        string LargeImage { get; set; }

        /// <summary>
        /// Длинна
        /// </summary>
        string Length { get; set; }

        /// <summary>
        /// Кол-во страниц
        /// </summary>
        string NumberOfPages { get; set; }

        /// <summary>
        /// Дата публикации
        /// </summary>
        string PublicationDate { get; set; }

        /// <summary>
        /// Издательство
        /// </summary>
        string Publisher { get; set; }

        /// <summary>
        /// Рейтинг
        /// </summary>
        string Rating { get; set; }

        /// <summary>
        /// Серия
        /// </summary>
        string Series { get; set; }

        /// <summary>
        /// Маленькая картинка
        /// </summary>
        string SmallImage { get; set; }

        /// <summary>
        /// Название книги
        /// </summary>
        String Title { get; set; }

        /// <summary>
        /// Оглавление
        /// </summary>
        string TOC { get; set; }

        /// <summary>
        /// Вес
        /// </summary>
        string Weight { get; set; }

        /// <summary>
        /// Ширина
        /// </summary>
        string Width { get; set; }

        /// <summary>
        /// Книга получена успешно
        /// </summary>
        Boolean IsValid { get; set; }

        /// <summary>
        /// Number of Libray of Congress Card Catalog (LCCN)
        /// </summary>
        string LCCN { get; set; }
    }
}
